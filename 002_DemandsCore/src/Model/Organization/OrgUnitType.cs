/*
 * Russian names of organizational unit kinds stored as string constants, such as directorate,
 * division, department, workshop, bureau, group, administration and organization. Any comparison
 * against them depends on the exact Russian text.
 */
namespace Demands.Core.Model.Organization;

public static class OrgUnitType
{
    public const string Directorate = "Директорат";
    public const string Division = "Отдел";
    public const string Department = "Департамент";
    public const string Workshop = "Цех";
    public const string Bureau = "Бюро";
    public const string Group = "Группа";
    public const string Administration = "Администрация";
    public const string Organization = "Организация";
}

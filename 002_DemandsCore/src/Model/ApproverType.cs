/*
 * Kinds of approver; Employee is zero, so an unset approver type reads as Employee.
 */
namespace Demands.Core.Model
{
    public enum ApproverType
    {
        Employee,
        OrgUnit,
        Appointment,
        StaffPosition,
        InnerChief
    }
}

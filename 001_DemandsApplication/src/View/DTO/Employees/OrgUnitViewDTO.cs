/*
 * Org unit summary with its names, type and boss name; HiLevelOrgUnit nests the parent unit in the
 * same shape, forming a chain upward.
 */
using Demands.Common;

namespace Demands.Application.View.DTO.Employees;

public class OrgUnitViewDTO : ViewDTO
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Type { get; set; }
    public string ShortName { get; set; }
    public string FullName { get; set; }
    public string BossName { get; set; }
    public OrgUnitViewDTO HiLevelOrgUnit { get; set; }
}

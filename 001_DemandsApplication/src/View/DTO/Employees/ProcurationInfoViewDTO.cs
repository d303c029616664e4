/*
 * Summary of a procuration: internal number, issue date, granting organization, granter and proxy.
 * Expiration, revocation and deactivation times are nullable and stay null when unset.
 */
using Demands.Common;

namespace Demands.Application.View.DTO.Employees;

public class ProcurationInfoViewDTO : ViewDTO
{
    public Guid Id { get; set; }
    public string InternalNumber { get; set; }
    public DateTime IssueDate { get; set; }
    public DateTime? ExpirationDate { get; set; }
    public DateTime? RevocationDate { get; set; }
    public DateTime? DeactivationTime { get; set; }
    public OrgUnitViewDTO GranterOrganization { get; set; }
    public EmployeeViewDTO Granter { get; set; }
    public EmployeeViewDTO Proxy { get; set; }
}

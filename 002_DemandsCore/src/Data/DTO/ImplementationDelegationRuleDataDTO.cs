/*
 * Groups a granter id with lists of appointment, org unit and org group ids, a flag for delegating
 * on the granter's behalf, and purpose strings. Each list starts empty, not null.
 */
namespace Demands.Core.Data.DTO
{
    public class ImplementationDelegationRuleDataDTO : DataDTO
    {
        public Guid GranterId { get; set; }
        public List<Guid> AppointmentsIds { get; set; } = new List<Guid>();
        public List<Guid> OrgUnitsIds { get; set; } = new List<Guid>();
        public List<Guid> OrgGroupsIds { get; set; } = new List<Guid>();
        public bool AllowDelegateOnBehalfOfGranter { get; set; }
        public List<string> ApplicableToPurposes { get; set; } = new List<string>();
    }
}

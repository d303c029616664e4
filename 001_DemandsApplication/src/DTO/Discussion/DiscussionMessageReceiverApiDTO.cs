using Demands.Core.Model.Discussion;

namespace Demands.DTO.Discussion;

/// <summary>
/// Who a message is for: everyone, oneself, an org unit or an employee (by id).
/// </summary>
public class DiscussionMessageReceiverApiDTO : ApiDTO
{
    public DiscussionMessageReceiverType Type { get; set; }

    public string Name { get; set; }

    public Guid? OrgUnitId { get; set; }

    public Guid? EmployeeId { get; set; }
}

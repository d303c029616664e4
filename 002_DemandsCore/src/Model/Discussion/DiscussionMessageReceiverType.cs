namespace Demands.Core.Model.Discussion;

/// <summary>
/// All is 0, so an unset receiver type reads as All.
/// </summary>
public enum DiscussionMessageReceiverType
{
    All,
    OrgUnit,
    Employee,
    Myself
}

namespace Demands.Core.Model.DocumentTypes;

/// <summary>
/// OnlyPersonal is 0, so an unset behavior reads as OnlyPersonal.
/// </summary>
public enum DiscussionNotificationBehavior
{
    OnlyPersonal,
    All,
    None,
}

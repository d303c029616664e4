namespace Demands.Core.Model.DocumentTypes;

/// <summary>
/// OnlyPersonal is 0, so an unset behavior reads as OnlyPersonal.
/// </summary>
public enum DiscussionNotificationBehavior
{
    OnlyPersonal,
    All,
    None,

    // Aliases: names other parts use for the members above (same values).
    Custom = OnlyPersonal // default of DocumentTypeFactory: the zero default
}

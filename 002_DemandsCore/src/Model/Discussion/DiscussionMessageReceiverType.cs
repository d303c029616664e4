namespace Demands.Core.Model.Discussion;

/// <summary>
/// All is 0, so an unset receiver type reads as All.
/// </summary>
public enum DiscussionMessageReceiverType
{
    All,
    OrgUnit,
    Employee,
    Myself,

    // Aliases: names other parts use for the members above (same values).
    Self = Myself, // read by AutocompleteItemExtensions ("Себе")
    SenderProfile = Myself // read by the receiver autocomplete: the sender himself
}

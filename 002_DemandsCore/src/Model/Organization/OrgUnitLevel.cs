namespace Demands.Core.Model.Organization;

/// <summary>
/// Values rise from Root at 0 to Bottom at 3.
/// </summary>
public enum OrgUnitLevel
{
    Root,
    Top,
    Middle,
    Bottom,

    // New member Unknown, then aliases: names other parts use for the levels (same values).
    Unknown = 4, // set by 006 OrgUnitBuilder for a level it does not know (no counterpart, so a new value)
    Organization = Top, // set by 006 OrgUnitBuilder for an organization under the root
    All = Middle, // set by 006 OrgUnitBuilder for an ordinary (Default) unit
    OrgUnit = Bottom, // read by MulticastAnnouncementPush: a single unit (All is handled the same way)
    OperationalUnit = Root, // read by MulticastAnnouncementPush: reached through the operational tree
    GKU = Root, // read by DocumentReceiverAutocomplete: external top units
    Concern = Root, // read by DocumentReceiverAutocomplete: external top units
    Company = Top // read by DocumentReceiverAutocomplete: an external organization
}

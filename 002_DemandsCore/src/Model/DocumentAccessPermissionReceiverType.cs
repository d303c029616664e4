namespace Demands.Core.Model
{
    /// <summary>
    /// Tells whether ReceiverEmployee or ReceiverOrgUnit holds the permission receiver.
    /// </summary>
    public enum DocumentAccessPermissionReceiverType
    {
        Employee,
        OrgUnit,

        // Aliases: names other parts use for the members above (same values).
        External = OrgUnit // set by MulticastAnnouncementAccess with ReceiverOrgUnit
    }
}

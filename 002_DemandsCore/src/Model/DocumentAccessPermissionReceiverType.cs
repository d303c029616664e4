namespace Demands.Core.Model
{
    /// <summary>
    /// Tells whether ReceiverEmployee or ReceiverOrgUnit holds the permission receiver.
    /// </summary>
    public enum DocumentAccessPermissionReceiverType
    {
        Employee,
        OrgUnit
    }
}

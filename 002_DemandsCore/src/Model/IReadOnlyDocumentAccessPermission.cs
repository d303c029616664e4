/*
 * Read-only access permission: its date, an optional granter, an employee or org-unit receiver and
 * an objective. Both receiver properties are nullable, and ReceiverType states the kind of
 * receiver.
 */
using Demands.Core.Model.Organization;

namespace Demands.Core.Model
{
    public interface IReadOnlyDocumentAccessPermission : IReadOnlyEntity
    {
        DateTime Date { get; }

        Employee? Granter { get; }
        Employee? ReceiverEmployee { get; }
        OrgUnit? ReceiverOrgUnit { get; }

        DocumentAccessPermissionReceiverType ReceiverType { get; }
        DocumentAccessObjective Objective { get; }
    }
}

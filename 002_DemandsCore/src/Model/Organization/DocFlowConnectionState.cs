/*
 * Connection states: connected, or needing an agreement or organization connection.
 */
namespace Demands.Core.Model.Organization;

public enum DocFlowConnectionState
{
    Connected,
    RequireAgreement,
    RequireOrganizationConnection
}

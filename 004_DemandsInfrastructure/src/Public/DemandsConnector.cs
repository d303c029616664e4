/*
 * Connector with no members of its own; its type only serves as the generic argument of the
 * options it receives.
 */
using Solo.Connect;

namespace Demands.Infrastructure.Public;

public class DemandsConnector(ConnectorOptions<DemandsConnector> options, IServiceProvider serviceProvider)
    : Connector(options, serviceProvider)
{
}

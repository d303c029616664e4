// Stand-in for the host SDK's Solo.Connect connector: the host wires a connector to its bus; here it
// only takes the options and the service provider the host hands it.
namespace Solo.Connect;

public class ConnectorOptions;

public class ConnectorOptions<TConnector> : ConnectorOptions where TConnector : Connector;

public abstract class Connector
{
    protected Connector(ConnectorOptions options, IServiceProvider serviceProvider)
    {
    }
}

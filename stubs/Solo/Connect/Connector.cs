// Stand-in for the host SDK's Solo.Connect connector: the host wires a connector to its bus; here it only
// holds its options and the service provider it resolves handlers from.
namespace Solo.Connect;

public class ConnectorOptions
{
    /// <summary>
    /// The connector's name; by default the connector type's name.
    /// </summary>
    public string Name { get; set; }
}

public class ConnectorOptions<TConnector> : ConnectorOptions where TConnector : Connector
{
    public ConnectorOptions()
    {
        Name = typeof(TConnector).Name;
    }
}

public abstract class Connector
{
    protected Connector(ConnectorOptions options, IServiceProvider serviceProvider)
    {
        Options = options;
        ServiceProvider = serviceProvider;
    }

    public ConnectorOptions Options { get; }

    protected IServiceProvider ServiceProvider { get; }
}

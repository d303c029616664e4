using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Common;

/// <summary>
/// A module that the host loads: it is created with the host's configuration, and the host
/// calls <see cref="RegisterServices"/> once before the service provider is built.
/// </summary>
public abstract class DllModule
{
    protected DllModule(IConfiguration configuration)
    {
        Configuration = configuration;
    }

    public IConfiguration Configuration { get; }

    public abstract void RegisterServices(IServiceCollection services);
}

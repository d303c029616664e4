/*
 * Fixes the registration order for plugin modules. The concrete subclass's assembly first goes to
 * AddInfrastructureServices, then to an overridable hook where the subclass adds its own
 * registrations.
 */
using Demands.Common;
using Demands.Infrastructure.Public.Extensions;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;

namespace Solo.Plugin.Infrastructure
{
    public abstract class PluginInfrastructureModule : DllModule
    {
        protected PluginInfrastructureModule(IConfiguration configuration) : base(configuration)
        {
        }

        public sealed override void RegisterServices(IServiceCollection services)
        {
            // GetType() returns the runtime subclass, so the subclass's own assembly is scanned
            // instead of the one holding this base class.
            var infrastructureAssembly = GetType().Assembly;
            services.AddInfrastructureServices(infrastructureAssembly);
            RegisterServices(services, infrastructureAssembly);
        }
        protected virtual void RegisterServices(IServiceCollection services, Assembly assembly) { 
        
        }
    }
}

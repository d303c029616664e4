// Stand-in for the host SDK's Solo.Toolbox.Extensions: service registration helpers.
using Microsoft.Extensions.DependencyInjection;

namespace Solo.Toolbox.Extensions;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Removes the <typeparamref name="TService"/> registrations implemented by <typeparamref name="TReplacable"/>
    /// and registers <typeparamref name="TReplacer"/> as a singleton <typeparamref name="TService"/> instead.
    /// </summary>
    public static IServiceCollection ReplaceSingleton<TService, TReplacable, TReplacer>(this IServiceCollection self)
        where TService : class
        where TReplacable : TService
        where TReplacer : class, TService
    {
        var replaced = self
            .Where(x => x.ServiceType == typeof(TService) && !x.IsKeyedService
                        && (x.ImplementationType == typeof(TReplacable)
                            || x.ImplementationInstance?.GetType() == typeof(TReplacable)))
            .ToList();
        foreach (var descriptor in replaced)
            self.Remove(descriptor);

        self.AddSingleton<TService, TReplacer>();
        return self;
    }
}

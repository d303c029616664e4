using System.Collections.Concurrent;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Registries;

namespace Demands.Services.Registries;

/// <summary>
/// Registries by id, read from the storage the first time they are asked for; a registry that is
/// not stored is not cached, so it is looked up again next time.
/// </summary>
public class RegistryCache(IRegistryDataService registryData) : IRegistryCache
{
    private readonly ConcurrentDictionary<Guid, Registry> _registries = new();

    public Registry Get(Guid id)
    {
        if (_registries.TryGetValue(id, out var registry))
        {
            return registry;
        }

        var dto = registryData.Get(id).GetAwaiter().GetResult();
        return dto == null ? null : _registries.GetOrAdd(id, dto.FromDataDTO());
    }

    public void AddOrUpdate(Registry registry)
    {
        _registries[registry.Id] = registry;
    }
}

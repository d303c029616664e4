using System.Collections.Concurrent;
using System.Collections.Generic;
using Solo.Toolbox.Extensions;

namespace Demands.Core;

public class StaticBusinessTransactionContext : IBusinessTransactionContext
{
    private ConcurrentDictionary<string, object> _items = new();

    public T GetOrDefault<T>(string key) => (T)_items.GetOrDefault(key);

    public bool Has(string key) => _items.ContainsKey(key);

    /// <summary>
    /// TryAdd keeps the first value, so a later Set for an existing key is silently ignored; the
    /// values are shared across all callers of this instance.
    /// </summary>
    public void Set<T>(string key, T value) => _items.TryAdd(key, value);
}

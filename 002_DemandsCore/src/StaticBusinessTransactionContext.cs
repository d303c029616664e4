using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Demands.Core;

/// <summary>
/// Keeps the values of the current business transaction. An operation (request) that starts with
/// <see cref="Begin"/> gets its own empty context, which flows with it through every await
/// (AsyncLocal), so concurrent operations never see each other's change lists or organization.
/// Outside any operation the values go to one shared root context, so nothing set is lost.
/// </summary>
public class StaticBusinessTransactionContext : IBusinessTransactionContext
{
    private static readonly AsyncLocal<ConcurrentDictionary<string, object>> _current = new();

    private static readonly ConcurrentDictionary<string, object> _root = new();

    private static ConcurrentDictionary<string, object> _items => _current.Value ?? _root;

    /// <summary>
    /// Starts a fresh context for one operation (request); disposing restores the outer one.
    /// </summary>
    public static IDisposable Begin()
    {
        var outer = _current.Value;
        _current.Value = new();
        return new Scope(outer);
    }

    public T GetOrDefault<T>(string key) => _items.TryGetValue(key, out var value) ? (T)value : default;

    public bool Has(string key) => _items.ContainsKey(key);

    /// <summary>
    /// Overwrites: a value set again in the same transaction (e.g. a reloaded organization)
    /// replaces the old one.
    /// </summary>
    public void Set<T>(string key, T value) => _items[key] = value;

    private sealed class Scope(ConcurrentDictionary<string, object> outer) : IDisposable
    {
        public void Dispose() => _current.Value = outer;
    }
}

// Stand-in for the host SDK's Solo.Toolbox.Extensions: dictionary lookups.
namespace Solo.Toolbox.Extensions;

public static class DictionaryExtensions
{
    /// <summary>
    /// The value under the key, or default when the key is absent (or null).
    /// </summary>
    public static TValue GetOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> self, TKey key) =>
        key != null && self.TryGetValue(key, out var value) ? value : default;

    /// <summary>
    /// The value under the key; when absent, the one made by <paramref name="factory"/> is stored and returned.
    /// </summary>
    public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> self, TKey key, Func<TKey, TValue> factory)
    {
        if (!self.TryGetValue(key, out var value))
        {
            value = factory(key);
            self.Add(key, value);
        }

        return value;
    }
}

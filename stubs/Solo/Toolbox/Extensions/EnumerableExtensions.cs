// Stand-in for the host SDK's Solo.Toolbox.Extensions: helpers over sequences and collections.
namespace Solo.Toolbox.Extensions;

public static class EnumerableExtensions
{
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source)
            action(item);
    }

    public static bool In<T>(this T value, params T[] values) => values.Contains(value);

    /// <summary>
    /// The position of the first item equal to the given one, or -1.
    /// </summary>
    public static int IndexOf<T>(this IReadOnlyList<T> source, T item)
    {
        for (var i = 0; i < source.Count; i++)
            if (EqualityComparer<T>.Default.Equals(source[i], item))
                return i;
        return -1;
    }

    public static bool In<T>(this T value, IEnumerable<T> values) => values.Contains(value);

    public static bool NotIn<T>(this T value, params T[] values) => !values.Contains(value);

    /// <summary>
    /// True for a null or empty sequence.
    /// </summary>
    public static bool IsEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();

    public static bool IsNotEmpty<T>(this IEnumerable<T> source) => !source.IsEmpty();

    public static bool ContainsAny<T>(this IEnumerable<T> source, params T[] items) => source.ContainsAny(items, null);

    // Array and string receivers match these exactly, ahead of MemoryExtensions.ContainsAny over spans.
    public static bool ContainsAny<T>(this T[] source, params T[] items) => source.ContainsAny(items, null);

    public static bool ContainsAny(this string source, params char[] items) => source.ContainsAny(items, null);

    public static bool ContainsAny<T>(this IEnumerable<T> source, IEnumerable<T> items) => source.ContainsAny(items, null);

    /// <summary>
    /// True when the sequence contains at least one of the items.
    /// </summary>
    public static bool ContainsAny<T>(this IEnumerable<T> source, IEnumerable<T> items, IEqualityComparer<T> comparer)
    {
        var set = new HashSet<T>(items, comparer);
        return source.Any(set.Contains);
    }

    /// <summary>
    /// The same elements in the same order (both null counts as equal).
    /// </summary>
    public static bool ListEquals<T>(this IList<T> self, IList<T> other)
    {
        if (ReferenceEquals(self, other)) return true;
        if (self == null || other == null) return false;
        return self.SequenceEqual(other);
    }

    public static string ToCommaSeparatedString<T>(this IEnumerable<T> source) => source.ToSeparatedString(", ");

    public static string ToSeparatedString<T>(this IEnumerable<T> source, string separator) => string.Join(separator, source);

    public static IEnumerable<T> Except<T>(this IEnumerable<T> source, T item) =>
        source.Where(x => !EqualityComparer<T>.Default.Equals(x, item));

    public static IEnumerable<T> Union<T>(this IEnumerable<T> source, T item) => source.Union(new[] { item });

    /// <summary>
    /// The elements of <paramref name="first"/> whose key no element of <paramref name="second"/> has.
    /// </summary>
    public static IEnumerable<T> ExceptBy<T, TKey>(this IEnumerable<T> first, IEnumerable<T> second, Func<T, TKey> keySelector) =>
        first.ExceptBy(second, keySelector, keySelector);

    public static IEnumerable<T1> ExceptBy<T1, T2, TKey>(this IEnumerable<T1> first, IEnumerable<T2> second,
        Func<T1, TKey> firstKeySelector, Func<T2, TKey> secondKeySelector)
    {
        var keys = second.Select(secondKeySelector).ToHashSet();
        return first.Where(x => !keys.Contains(firstKeySelector(x)));
    }

    public static void AddRange<T>(this HashSet<T> self, IEnumerable<T> items)
    {
        foreach (var item in items)
            self.Add(item);
    }

    /// <summary>
    /// Removes each of the items; they are collected first, so a query over the collection itself may be passed.
    /// </summary>
    public static void RemoveRange<T>(this ICollection<T> self, IEnumerable<T> items)
    {
        foreach (var item in items.ToList())
            self.Remove(item);
    }

    /// <summary>
    /// The same number of elements with equal keys in the same order.
    /// </summary>
    public static bool SequenceEqualBy<T, TKey>(this IEnumerable<T> self, IEnumerable<T> other, Func<T, TKey> keySelector)
    {
        if (ReferenceEquals(self, other)) return true;
        if (self == null || other == null) return false;
        return self.Select(keySelector).SequenceEqual(other.Select(keySelector));
    }

    /// <summary>
    /// Each element paired with its zero-based position.
    /// </summary>
    public static IEnumerable<(T Item, int Index)> WithIndex<T>(this IEnumerable<T> source) =>
        source.Select((item, index) => (item, index));

    /// <summary>
    /// The only element, or default when the sequence has none or more than one.
    /// </summary>
    public static T SingleWhenOnly<T>(this IEnumerable<T> source)
    {
        using var enumerator = source.GetEnumerator();
        if (!enumerator.MoveNext()) return default;
        var single = enumerator.Current;
        return enumerator.MoveNext() ? default : single;
    }

    public static T SingleWhenOnly<T>(this IEnumerable<T> source, Func<T, bool> predicate) =>
        source.Where(predicate).SingleWhenOnly();

    /// <summary>
    /// Splits the sequence into the elements that match the predicate and those that do not.
    /// </summary>
    public static (IEnumerable<T> Matching, IEnumerable<T> Others) Fork<T>(this IEnumerable<T> source, Func<T, bool> predicate)
    {
        var matching = new List<T>();
        var rest = new List<T>();
        foreach (var item in source)
            (predicate(item) ? matching : rest).Add(item);
        return (matching, rest);
    }

    public static (List<T> Matching, List<T> Others) ToList<T>(this (IEnumerable<T> Matching, IEnumerable<T> Others) fork) =>
        (fork.Matching.ToList(), fork.Others.ToList());
}

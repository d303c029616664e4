// Stand-in for the outside Salazki.SearchEngine library: indexed tokens and token ids.
using System.Collections;
using System.Globalization;

namespace Salazki.SearchEngine;

/// <summary>
/// One token of a document: its definition, its id and the typed values it was built from.
/// Terms are the words the token is found by.
/// </summary>
public sealed class SearchToken
{
    public SearchToken(string definition, long id, Guid? guidValue = null, string? stringValue = null,
        long? numberValue = null, DateTime? dateTimeValue = null, IEnumerable<string?>? terms = null)
    {
        Definition = definition;
        Id = id;
        GuidValue = guidValue;
        StringValue = stringValue;
        NumberValue = numberValue;
        DateTimeValue = dateTimeValue;
        Terms = (terms ?? [stringValue]).Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x!).ToArray();
    }

    public string Definition { get; }
    public long Id { get; }
    public Guid? GuidValue { get; }
    public string? StringValue { get; }
    public long? NumberValue { get; }
    public DateTime? DateTimeValue { get; }
    public IReadOnlyList<string> Terms { get; }

    /// <summary>
    /// True when every word of the term starts a word of the token's terms, ignoring case.
    /// </summary>
    public bool MatchesTerm(string? term)
    {
        var words = TokenIds.Words(term);
        if (words.Count == 0)
            return true;
        var own = Terms.SelectMany(TokenIds.Words).ToList();
        return words.All(w => own.Any(o => o.StartsWith(w, StringComparison.Ordinal)));
    }

    /// <summary>
    /// Orders by number, then date, then text, then id, taking the first kind both tokens carry.
    /// </summary>
    public static int Compare(SearchToken a, SearchToken b)
    {
        if (a.NumberValue is { } an && b.NumberValue is { } bn) return an.CompareTo(bn);
        if (a.DateTimeValue is { } ad && b.DateTimeValue is { } bd) return ad.CompareTo(bd);
        if (a.StringValue is { } sa && b.StringValue is { } sb)
            return string.Compare(sa, sb, CultureInfo.CurrentCulture, CompareOptions.IgnoreCase);
        return a.Id.CompareTo(b.Id);
    }
}

/// <summary>
/// The tokens of one document, in indexing order.
/// </summary>
public sealed class TokensList : IReadOnlyList<SearchToken>
{
    private readonly SearchToken[] _tokens;
    private readonly ILookup<string, SearchToken> _byDefinition;
    private readonly HashSet<(string, long)> _ids;

    public TokensList(IEnumerable<SearchToken> tokens)
    {
        _tokens = tokens.ToArray();
        _byDefinition = _tokens.ToLookup(x => x.Definition);
        _ids = _tokens.Select(x => (x.Definition, x.Id)).ToHashSet();
    }

    public int Count => _tokens.Length;

    public SearchToken this[int index] => _tokens[index];

    /// <summary>
    /// The tokens of one definition; empty when the document has none.
    /// </summary>
    public IReadOnlyList<SearchToken> this[string definition] => _byDefinition[definition].ToList();

    public bool HasTokenWithId(string definition, long id) => _ids.Contains((definition, id));

    /// <summary>
    /// The same document with only the tokens of the given definitions.
    /// </summary>
    public TokensList Only(IEnumerable<string> definitions)
    {
        var names = definitions.ToHashSet();
        return new TokensList(_tokens.Where(x => names.Contains(x.Definition)));
    }

    public IEnumerator<SearchToken> GetEnumerator() => ((IEnumerable<SearchToken>)_tokens).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

/// <summary>
/// A document as the index holds it.
/// </summary>
public interface IDocumentEntry
{
    Guid Id { get; }
    TokensList Tokens { get; }
}

/// <summary>
/// How token ids are derived from values, so that query tokens made outside the index carry the
/// ids the index gave the documents' tokens.
/// </summary>
public static class TokenIds
{
    public static long Of(Guid value)
    {
        Span<byte> bytes = stackalloc byte[16];
        value.TryWriteBytes(bytes);
        return BitConverter.ToInt64(bytes[..8]) ^ BitConverter.ToInt64(bytes[8..]);
    }

    public static long Of(DateTime value) => value.Ticks;

    public static long Of(long value) => value;

    /// <summary>
    /// FNV-1a over the trimmed lower-case text, so the id does not change between runs.
    /// </summary>
    public static long Of(string value)
    {
        var hash = 14695981039346656037UL;
        foreach (var c in value.Trim().ToLowerInvariant())
        {
            hash ^= c;
            hash *= 1099511628211UL;
        }
        return (long)hash;
    }

    /// <summary>
    /// Splits a text into distinct lower-case words of letters and digits.
    /// </summary>
    public static IReadOnlyList<string> Words(string? text)
    {
        if (string.IsNullOrWhiteSpace(text))
            return [];
        var words = new List<string>();
        var start = -1;
        for (var i = 0; i <= text.Length; i++)
        {
            var inWord = i < text.Length && char.IsLetterOrDigit(text[i]);
            if (inWord && start < 0)
                start = i;
            else if (!inWord && start >= 0)
            {
                words.Add(text[start..i].ToLowerInvariant());
                start = -1;
            }
        }
        return words.Distinct().ToList();
    }
}

// Stand-in for the outside Salazki.SearchEngine library: boolean queries over documents' tokens.
namespace Salazki.SearchEngine;

public enum QueryKind
{
    Any,
    HasToken,
    And,
    Or,
    Not,
}

/// <summary>
/// A predicate over a document's tokens: every document, a token id of a definition, or an
/// AND / OR / NOT of other queries. The tree can be read back through Kind and Operands.
/// </summary>
public sealed class Query
{
    private Query(QueryKind kind, string? definition = null, long tokenId = 0, params Query[] operands)
    {
        Kind = kind;
        Definition = definition;
        TokenId = tokenId;
        Operands = operands;
    }

    public QueryKind Kind { get; }

    /// <summary>The definition name of a HasToken query.</summary>
    public string? Definition { get; }

    /// <summary>The token id of a HasToken query.</summary>
    public long TokenId { get; }

    public IReadOnlyList<Query> Operands { get; }

    internal static Query AnyDocument { get; } = new(QueryKind.Any);

    internal static Query HasToken(string definition, long id) => new(QueryKind.HasToken, definition, id);

    public static Query Build(Func<QueryDocument, Query> build) => build(QueryDocument.Instance);

    public static Query operator &(Query left, Query right) => Combine(QueryKind.And, left, right);

    public static Query operator |(Query left, Query right) => Combine(QueryKind.Or, left, right);

    public static Query operator !(Query query) => query.Kind == QueryKind.Not ? query.Operands[0] : new Query(QueryKind.Not, operands: query);

    private static Query Combine(QueryKind kind, Query left, Query right)
    {
        // Nested operators of the same kind are flattened into one list.
        var operands = new[] { left, right }.SelectMany(x => x.Kind == kind ? x.Operands : [x]).ToArray();
        return new Query(kind, operands: operands);
    }

    public bool Matches(TokensList tokens) => Kind switch
    {
        QueryKind.Any => true,
        QueryKind.HasToken => tokens.HasTokenWithId(Definition!, TokenId),
        QueryKind.And => Operands.All(x => x.Matches(tokens)),
        QueryKind.Or => Operands.Any(x => x.Matches(tokens)),
        QueryKind.Not => !Operands[0].Matches(tokens),
        _ => throw new InvalidOperationException($"Unknown query kind {Kind}"),
    };

    /// <summary>
    /// Ids of the given definition that the query asks for without negation.
    /// </summary>
    public IReadOnlySet<long> GetPositiveTokenIds(string definition)
    {
        var ids = new HashSet<long>();
        Collect(this, false);
        return ids;

        void Collect(Query query, bool negated)
        {
            if (query.Kind == QueryKind.HasToken && !negated && query.Definition == definition)
                ids.Add(query.TokenId);
            foreach (var operand in query.Operands)
                Collect(operand, negated ^ (query.Kind == QueryKind.Not));
        }
    }
}

/// <summary>
/// The document a query is built against.
/// </summary>
public sealed class QueryDocument
{
    internal static QueryDocument Instance { get; } = new();

    private QueryDocument()
    {
    }

    /// <summary>Matches every document.</summary>
    public Query Any => Query.AnyDocument;

    public QueryField this[string definition] => new(definition);
}

/// <summary>
/// The tokens of one definition inside a query.
/// </summary>
public sealed class QueryField
{
    internal QueryField(string definition) => Definition = definition;

    public string Definition { get; }

    public Query HasTokenWithId(long id) => Query.HasToken(Definition, id);
}

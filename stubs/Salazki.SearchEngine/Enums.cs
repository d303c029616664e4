// Stand-in for the outside Salazki.SearchEngine library: sort options of the index.
namespace Salazki.SearchEngine;

public enum SortDirection
{
    Ascending,
    Descending,
}

/// <summary>
/// Which of a document's tokens of the sort definition gives its sort key.
/// </summary>
public enum TokenSortField
{
    /// <summary>The first token in indexing order.</summary>
    First,
    /// <summary>The last token in indexing order.</summary>
    Last,
    /// <summary>The first token the query asks for (not negated); the first token when it asks for none.</summary>
    Current,
    /// <summary>The position of the first token among the definition's known values.</summary>
    Index,
    /// <summary>The number of tokens.</summary>
    Count,
    /// <summary>The smallest token value.</summary>
    Min,
    /// <summary>The largest token value.</summary>
    Max,
}

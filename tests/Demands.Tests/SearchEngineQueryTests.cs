using Salazki.SearchEngine;

namespace Demands.Tests;

/// <summary>
/// The search stand-in answers token queries from the documents it indexed.
/// </summary>
public class SearchEngineQueryTests
{
    private static readonly Guid First = Guid.NewGuid(), Second = Guid.NewGuid(), Third = Guid.NewGuid();

    private static InMemorySearchIndex CreateIndex()
    {
        var index = new InMemorySearchIndex();
        index.Upsert(First, Tokens(tags: [1, 2], number: 30));
        index.Upsert(Second, Tokens(tags: [2], number: 10));
        index.Upsert(Third, Tokens(tags: [3], number: 20));
        return index;
    }

    private static TokensList Tokens(long[] tags, long number) =>
        new(tags.Select(x => new SearchToken("tag", x, numberValue: x))
            .Append(new SearchToken("number", number, numberValue: number)));

    private static Query Tag(long id) => Query.Build(x => x["tag"].HasTokenWithId(id));

    [Fact]
    public void And_or_not_combine_token_predicates()
    {
        var index = CreateIndex();

        var query = (Tag(2) | Tag(3)) & !Tag(1);

        Assert.Equal(new[] { Second, Third }.Order(), index.Search(query).Select(x => x.Id).Order());
        Assert.Equal(2, index.Count(query));
        Assert.Equal(3, index.Count(Query.Build(x => x.Any)));
        Assert.Equal(0, index.Count(Tag(1) & Tag(3)));
    }

    [Fact]
    public void Search_sorts_by_token_value_and_pages()
    {
        var index = CreateIndex();
        var all = Query.Build(x => x.Any);

        var descending = index.Search(all, new SearchSort("number", TokenSortField.First, SortDirection.Descending));
        var secondPage = index.Search(all, new SearchSort("number"), skip: 1, take: 1);

        Assert.Equal([First, Third, Second], descending.Select(x => x.Id));
        Assert.Equal([Third], secondPage.Select(x => x.Id));
    }
}

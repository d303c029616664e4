/*
 * Parameter bundle for one search: the holder scope, the tokens to match, the token definition and
 * field to sort by, the sort direction, and paging. The constructor copies its arguments into
 * settable properties. If no paging is given, it starts at the first result and takes 20.
 */
namespace Demands.Core.Model.Search
{
    public class SearchOptions
    {
        public SearchOptions(IEnumerable<Guid> holderScope, IEnumerable<Token> tokens, TokenDefinition sortTokenDefinition, SortDirection sortDirection,
            TokenSortField sortField, int skip = 0, int count = 20)
        {
            HolderScope = holderScope;
            Tokens = tokens;
            SortTokenDefinition = sortTokenDefinition;
            SortDirection = sortDirection;
            SortField = sortField;
            // Skip is the number of results passed over and Count is the page size; for example,
            // skip 40 with count 20 returns the third page.
            Skip = skip;
            Count = count;
        }

        public IEnumerable<Guid> HolderScope { get; set; }
        public IEnumerable<Token> Tokens { get; set; }
        public TokenDefinition SortTokenDefinition { get; set; }
        public SortDirection SortDirection { get; set; }
        public TokenSortField SortField { get; set; }
        public int Skip { get; set; }
        public int Count { get; set; }
    }
}

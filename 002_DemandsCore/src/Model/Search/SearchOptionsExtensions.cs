/*
 * Builds SearchOptions that sort by the numeric value of a number token, descending by default,
 * with skip defaulting to 0. Note that count comes before skip here, which is the reverse of the
 * SearchOptions constructor.
 */
namespace Demands.Core.Model.Search
{
    public static class SearchOptionsExtensions
    {
        public static SearchOptions ToNumberSearchOptions(this IEnumerable<Token> tokens, IEnumerable<Guid> holderScope,
            TokenDefinition numberTokenDefinition, int count, int skip = 0,
            SortDirection sortDirection = SortDirection.Descending)
        {
            return new SearchOptions(holderScope, tokens, numberTokenDefinition, sortDirection, TokenSortField.NumberValue, skip, count);
        }
    }
}

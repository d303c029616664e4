using Demands.Core.Model.Search;

namespace Demands.Services.Search;

/// <summary>
/// Orders token groups as the view search offers their definitions; definitions it does not offer
/// come after, by display name.
/// </summary>
public class TokenGroupComparerProvider(TokenDefinitionProvider tokenDefinitions) : ITokenGroupComparerProvider
{
    public IComparer<TokenGroup> Get()
    {
        var order = tokenDefinitions.ViewSearchDefinitions().Select(x => x.Name).ToList();
        int Position(TokenGroup group)
        {
            var index = order.IndexOf(group.Definition?.Name);
            return index < 0 ? order.Count : index;
        }

        return Comparer<TokenGroup>.Create((x, y) =>
        {
            var result = Position(x).CompareTo(Position(y));
            return result != 0 ? result : string.Compare(x.Definition?.DisplayName, y.Definition?.DisplayName, StringComparison.CurrentCulture);
        });
    }
}

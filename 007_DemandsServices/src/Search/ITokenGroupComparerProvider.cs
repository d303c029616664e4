/*
 * Supplies the comparer used to order search token groups.
 */
using Demands.Core.Model.Search;

namespace Demands.Services.Search;

public interface ITokenGroupComparerProvider
{
    IComparer<TokenGroup> Get();
}

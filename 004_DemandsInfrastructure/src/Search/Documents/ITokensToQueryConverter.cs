using System.Collections.Generic;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Search;
using Demands.Infrastructure.DataSeeding;
using Salazki.SearchEngine;

namespace Demands.Infrastructure.Search.Documents;

/// <summary>
/// Turns tokens into a search query.
/// </summary>
public interface ITokensToQueryConverter
{
	/// <summary>
	/// Combines given tokens into query with AND logic connector.
	/// Tokens data must be known beforehand for this to work as intended.
	/// </summary>
	/// <param name="tokens">Tokens to be converted to query.</param>
	public Query GetQuery(IEnumerable<IToken> tokens);
}

/*
 * Turns a set of search tokens into one search-engine query. Tokens are deduplicated and grouped
 * by definition name, each group becomes a query, and all group queries are joined with AND; an
 * empty input matches every document. Customizers registered by definition name decide, per group,
 * whether tokens are intersected and how each token becomes a query. Definitions without a
 * customizer use the default token query.
 */
using Demands.Core.Model.Search;
using Demands.Infrastructure.Search.Documents.Customization;
using IToken = Demands.Core.Model.Search.IToken;
using Query = Salazki.SearchEngine.Query;

namespace Demands.Infrastructure.Search.Documents;

public class TokensToQueryConverter : ITokensToQueryConverter
{
    private readonly Dictionary<string, TokenDefinitionCustomizer> _tokenCustomizersMap;
    
    public virtual Query GetQuery(IEnumerable<IToken> tokens)
    {
        // Duplicates, as judged by IToken equality, count once.
        var searchTokens = tokens.ToHashSet();
        if (searchTokens.IsEmpty())
        {
            return Query.Build(x => x.Any);
        }
        
        // Aggregate has no seed, but it never sees an empty sequence here: the set is non-empty,
        // and each group holds at least one token.
        return searchTokens
            .GroupBy(x => x.Definition)
            .Select(x => GetDefinitionGroupQuery(x.Key, x, searchTokens))
            .Aggregate((q1, q2) => q1 & q2);
    }

    private Query GetDefinitionGroupQuery(
        string definition, 
        IEnumerable<IToken> groupTokens,
        IReadOnlyCollection<IToken> allTokens)
    {
        var tokens = groupTokens.ToList();
        if (tokens.IsEmpty())
        {
            return Query.Build(x => x.Any);
        }
        
        if (!UseAndTokenBehaviour(definition))
        {
            return BuildPositiveAndNegativeTokensQuery(tokens, allTokens);
        }

        return BuildTokensIntersectionQuery(tokens, allTokens);
    }
    
    private Query BuildPositiveAndNegativeTokensQuery(IReadOnlyCollection<IToken> groupTokens, IReadOnlyCollection<IToken> allTokens)
    {
        // Queries for negativeTokens, already negated by GetTokenQuery, are joined with AND, and
        // those for positiveTokens are joined with OR. The two parts are then joined with AND when
        // both exist.
        var (negativeTokens, positiveTokens) = groupTokens.Fork(x => x.IsNegative).ToList();
        
        var positiveQuery = negativeTokens.IsEmpty()
            ? null 
            : negativeTokens.Select(x => GetTokenQuery(x, allTokens)).Aggregate((q1, q2) => q1 & q2);
        var negativeQuery = positiveTokens.IsEmpty() 
            ? null 
            : positiveTokens.Select(x => GetTokenQuery(x, allTokens)).Aggregate((q1, q2) => q1 | q2);
        
        // Both parts are null only for an empty group, which GetDefinitionGroupQuery rules out
        // before calling here.
        return positiveQuery is not null && negativeQuery is not null
            ? positiveQuery & negativeQuery
            : positiveQuery ?? negativeQuery ?? throw new ArgumentException(null, nameof(groupTokens));
    }

    private Query BuildTokensIntersectionQuery(IEnumerable<IToken> groupTokens, IReadOnlyCollection<IToken> allTokens)
    {
        // For example, tokens A and B of a definition whose customizer asks for AND give A & B.
        return groupTokens
            .Select(x => GetTokenQuery(x, allTokens))
            .Aggregate((q1, q2) => q1 & q2);
    }

    private bool UseAndTokenBehaviour(string definition)
    {
        return _tokenCustomizersMap.ContainsKey(definition) && _tokenCustomizersMap[definition].UseAndTokenQueryBehaviour;
    }

    protected Query GetTokenQuery(IToken token, IReadOnlyCollection<IToken> allTokens)
    {
        var definitionName = token.Definition;
        if (!_tokenCustomizersMap.ContainsKey(definitionName))
        {
            return TokenDefinitionCustomizer.DefaultTokenQuery(token);
        }

        return _tokenCustomizersMap[definitionName].GetTokenQuery(token, allTokens);
    }
    
    public TokensToQueryConverter(IEnumerable<TokenDefinitionCustomizer> tokenCustomizers)
    {
        // ToDictionary throws on two customizers with the same definition name. The key must equal
        // IToken.Definition for the lookups to hit.
        _tokenCustomizersMap = tokenCustomizers.ToDictionary(x => x.Definition.Name);
    }
}

/*
 * Per-definition hook that tells document search how tokens of one TokenDefinition become queries.
 * By default a token matches documents whose field for that definition holds a token with the same
 * Id, and a negative token inverts that match. Subclasses may override the positive query, ask for
 * AND combination of their tokens, or react to token search and suggestion.
 */
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Search;
using Demands.Services.Search;
using Query = Salazki.SearchEngine.Query;

namespace Demands.Infrastructure.Search.Documents.Customization;

public abstract class TokenDefinitionCustomizer
{
    protected readonly TokenDefinitionProvider TokenDefinitions;
    protected readonly ITokenFactory Tokens;
    
    public abstract TokenDefinition Definition { get; }
    
    /// <summary>
    /// When true, TokensToQueryConverter joins all tokens of this definition with AND instead of
    /// its mixed AND/OR grouping.
    /// </summary>
    public virtual bool UseAndTokenQueryBehaviour => false;

    public static Query DefaultTokenQuery(IToken token) => token.IsNegative
        ? !DefaultPositiveTokenQuery(token)
        : DefaultPositiveTokenQuery(token);

    private static Query DefaultPositiveTokenQuery(IToken token) => Query.Build(doc => doc[token.Definition].HasTokenWithId(token.Id));
    
    public virtual void OnSearchTokens(string text, TokenGroup tokenGroup)
    {
    }

    public virtual void OnGetSuggestedTokens(string text, TokenGroup tokenGroup)
    {
    }

    public virtual Query GetTokenQuery(IToken token, IReadOnlyCollection<IToken> allTokens)
    {
        // Negation is applied here, so overrides of GetPositiveTokenQuery only build the positive
        // form; allTokens lets them look at the other tokens in the search.
        return token.IsNegative
            ? !GetPositiveTokenQuery(token, allTokens)
            : GetPositiveTokenQuery(token, allTokens);
    }

    public virtual Query GetPositiveTokenQuery(IToken token, IReadOnlyCollection<IToken> allTokens)
    {
        return DefaultPositiveTokenQuery(token);
    }
    
    protected Core.Model.Search.Token CreateToken(string text, bool isNegative = false)
    {
        return Tokens.Create(Definition, text, isNegative, text);
    }

    protected TokenDefinitionCustomizer(TokenDefinitionProvider tokenDefinitions, ITokenFactory tokens)
    {
        TokenDefinitions = tokenDefinitions;
        Tokens = tokens;
    }
}

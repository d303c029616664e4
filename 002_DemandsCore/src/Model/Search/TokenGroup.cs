/*
 * Tokens sharing one definition, held in a list whose order callers can change by boosting chosen
 * tokens to the front.
 */
namespace Demands.Core.Model.Search
{
    public class TokenGroup
    {
        public TokenDefinition Definition { get; }
        
        public List<Token> Tokens { get; }
        
        /// <summary>
        /// Moves the first token with this id to index 0. An id that is not in the list leaves the
        /// order unchanged.
        /// </summary>
        public void BoostToken(long tokenId)
        {
            var token = Tokens.FirstOrDefault(x => x.Id == tokenId);
            if (token != null)
            {
                Tokens.Remove(token);
                Tokens.Insert(0, token);
            }
        }

        public void BoostTokens(params long[] tokensIds)
        {
            // Boosts the ids in reverse so they end up in the order given: for ids 5, 7 it boosts
            // 7 and then 5, which leaves 5, 7 at the front.
            foreach (var id in tokensIds.Reverse())
                BoostToken(id);
        }

        public TokenGroup(TokenDefinition definition, IEnumerable<Token> tokens)
        {
            Definition = definition;
            Tokens = tokens.ToList();
        }

        public override string ToString() => Definition != null ? $"{Definition}: {Tokens?.Count ?? 0} tokens" : "Empty";
    }
}

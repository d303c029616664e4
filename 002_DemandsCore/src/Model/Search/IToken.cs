/*
 * A search token with a numeric id, negation flag, definition and text.
 */
namespace Demands.Core.Model.Search
{
    public interface IToken
    {
        long Id { get; }

        bool IsNegative { get; }

        string Definition { get; }

        string Text { get; }
    }
}

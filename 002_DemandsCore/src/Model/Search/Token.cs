/*
 * Search token made of an id, its definition, a negation flag and optional text. Equality uses Id,
 * Definition and IsNegative but not Text, so tokens that differ only in text compare equal.
 */
namespace Demands.Core.Model.Search
{
    public class Token : ValueObject, IToken
    {
        public Token(long id, TokenDefinition definition, bool isNegative = false, string? text = null)
        {
            Id = id;
            Definition = definition;
            IsNegative = isNegative;
            Text = text;
        }
        public long Id { get; }
        public TokenDefinition Definition { get; }
        public bool IsNegative { get; set; }
        public string? Text { get; }
        protected override IEnumerable<object?> GetAtomicValues()
        {
            yield return Id;
            yield return Definition;
            yield return IsNegative;
        }

        public override string ToString() => $"{Id}:{Definition}:{Text}";
        
        /// <summary>
        /// Through IToken the definition is exposed as its Name string, not as the TokenDefinition
        /// object.
        /// </summary>
        string IToken.Definition => Definition.Name;
    }
}

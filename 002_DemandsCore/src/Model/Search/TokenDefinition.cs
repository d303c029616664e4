/*
 * Named kind of search token with a display name and an optional description. Only Name takes part
 * in equality, so definitions that differ only in display text compare equal.
 */
namespace Demands.Core.Model.Search
{
    public class TokenDefinition : ValueObject
    {
        public TokenDefinition(string name, string displayName, string? description = null)
        {
            Name = name;
            DisplayName = displayName;
            Description = description;
        }
        public string Name { get; }
        public string DisplayName { get; }
        public string? Description { get; }
        /// <summary>
        /// Lets a definition be passed where a string name is expected; a null definition converts
        /// to null rather than to an empty string.
        /// </summary>
        public static implicit operator string(TokenDefinition definition) => definition?.Name;
        
        protected override IEnumerable<object?> GetAtomicValues()
        {
            yield return Name;
        }

        public override string ToString() => Name;
    }
}

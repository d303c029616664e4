namespace Demands.Core.Model.Search
{
    /// <summary>
    /// Search tab; AttentionItemIds holds items to highlight, and its count is shown by ToString.
    /// </summary>
    public class Tab : Entity
    {
        public string Name { get; set; } = null!;

        public TabContent Content { get; set; }
        
        public HashSet<Guid> AttentionItemIds { get; set; } = new HashSet<Guid>();

        public TabCounterStrategy CounterStrategy { get; set; }

        /// <summary>
        /// Токен, по которому идет сортировка, имеет значение только для атрибутивного поиска. 
        /// </summary>
        public TokenDefinition SortTokenDefinition { get; set; } = null!;
        public SortDirection SortDirection { get; set; }
        public TokenSortField SortField { get; set; }
        
        /// <summary>
        /// Токены, из которых состоит выборка.
        /// </summary>
        public List<Token> Tokens { get; set; }

        public override string ToString() => $"{Name}:{AttentionItemIds.Count}";

        public Tab()
        {
            Tokens = new List<Token>();
        }
    }
}

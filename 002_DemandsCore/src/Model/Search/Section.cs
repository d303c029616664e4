using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Search
{
    /// <summary>
    /// Search section of a profile, with its tabs, counter tabs and suggestions.
    /// </summary>
    public class Section : Entity
    {
        public string Name { get; set; } = null!;
        public Employee Employee { get; set; } = null!;
        public Profile Profile { get; set; } = null!;
        public List<Tab> Tabs { get; set; }

        /// <summary>
        /// Вкладки основного счетчика.
        /// В основном их надо сразу показывать с какими-то значениями.
        /// </summary>
        public List<Tab> PrimaryCounterTabs { get; set; }

        /// <summary>
        /// Вкладки которые считаются по отношению к primaryTabs.
        /// </summary>
        public List<Tab> SecondaryCounterTabs { get; set; }

        public List<SearchQuery> SuggestedSearchQueries { get; set; }

        /// <summary>
        /// В предложенных определениях токенов могут быть как основные токены, так и параметры сортировки.
        /// </summary>
        public List<TokenDefinition> SuggestedTokenDefinitions { get; set; }

        /// <summary>
        /// Shows just the name, so sections with the same name look the same in logs.
        /// </summary>
        public override string ToString() => this.Name;
        
        public Section()
        {
            Tabs = new List<Tab>();
            PrimaryCounterTabs = new List<Tab>();
            SecondaryCounterTabs = new List<Tab>();
            SuggestedSearchQueries = new List<SearchQuery>();
            SuggestedTokenDefinitions = new List<TokenDefinition>();
        }
    }
}

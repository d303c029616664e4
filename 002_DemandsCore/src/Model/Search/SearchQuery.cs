using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Search
{
    /// <summary>
    /// Saved search of an employee; the set removes tokens that are equal by value.
    /// </summary>
    public class SearchQuery : Entity
    {
        public string Name { get; set; } = null!;
        public DateTime CreateTime { get; set; }
        public Employee Employee { get; set; } = null!;

        /// <summary>
        /// В выборке могут быть как основные токены, так и параметры сортировки.
        /// </summary>
        public HashSet<Token> Tokens { get; set; }

        public SearchQuery()
        {
            Tokens = new HashSet<Token>();
        }
    }
}

using Demands.Core.Model;

namespace Demands.Services
{
    /// <summary>
    /// A catalog of outside entries (such as contractors) kept apart from the documents.
    /// </summary>
    public interface ICatalogService<TModel> where TModel : ICatalogModel
    {
        /// <summary>
        /// Null when the catalog has no entry with the id.
        /// </summary>
        TModel Get(Guid id);

        /// <summary>
        /// At most count entries whose names match the term.
        /// </summary>
        IReadOnlyCollection<TModel> Search(string term, int count);

        /// <summary>
        /// True when the entry is not in the catalog yet or differs from the stored one.
        /// </summary>
        bool IsNewOrEdited(TModel model);
    }
}

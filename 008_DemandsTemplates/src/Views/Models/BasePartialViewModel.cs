/*
 * Gives partial-view models a shared Document property. Derived classes pass the document through
 * the protected constructor, which stores it as is.
 */
using Demands.Core.Model.Documents;

namespace Demands.Templates.Views.Models
{
    /// <summary>
    /// Базовая модель.
    /// </summary>
    public abstract class BasePartialViewModel
    {
        /// <summary>
        /// Модель документа.
        /// </summary>
        public Document DocumentModel { get; set; }

        protected BasePartialViewModel(Document document)
        {
            DocumentModel = document;
        }
    }
}

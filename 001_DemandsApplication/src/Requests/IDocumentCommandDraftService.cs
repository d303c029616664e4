using Demands.Core.Model.Commands;

namespace Demands.Application.Requests
{
    /// <summary>
    /// Keeps the unsent drafts of document commands with their document.
    /// </summary>
    public interface IDocumentCommandDraftService
    {
        /// <summary>
        /// Stores the draft, replacing the document's earlier draft with the same id.
        /// </summary>
        Task SaveDraft(IDocumentCommand command);
    }
}

using Demands.Core.Data.API;
using Demands.Core.Model.Commands;
using Demands.Services;

namespace Demands.Application.Requests
{
    /// <summary>
    /// Puts the draft into its document's draft list and saves it as an operation of the document
    /// service, which also stores a document created for the draft (as a draft, unsent).
    /// </summary>
    public class DocumentCommandDraftService(IDocumentService documentService) : IDocumentCommandDraftService
    {
        public Task SaveDraft(IDocumentCommand command) => documentService.ExecuteOperation(() =>
        {
            var draft = (DocumentCommand)command;

            var drafts = draft.Document.CommandDrafts;
            drafts.RemoveAll(x => x.Id == draft.Id);
            drafts.Add(draft);

            CommandDraftStorage.Upsert(draft);
            return Task.CompletedTask;
        });
    }
}

using Demands.Core.Data.API;
using Demands.Core.Model.Commands;

namespace Demands.Application.Requests
{
    /// <summary>
    /// Puts the draft into its document's draft list and saves it through the change storage.
    /// </summary>
    public class DocumentCommandDraftService : IDocumentCommandDraftService
    {
        public async Task SaveDraft(IDocumentCommand command)
        {
            var draft = (DocumentCommand)command;

            var drafts = draft.Document.CommandDrafts;
            drafts.RemoveAll(x => x.Id == draft.Id);
            drafts.Add(draft);

            CommandDraftStorage.Upsert(draft);
            await ChangeStorage.SaveChanges();
        }
    }
}

/*
 * On document save, notifies the responsible people and responsible org units of each
 * implementation slot that StartedImplementation returns, with external delivery on. The title is
 * built for each receiver from a note sticker made out of the document, the history item and the
 * receiver. Only the sticker's text is used.
 */
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;
using Demands.Services.NoteStickers.Factories;

namespace Demands.Services.Triggers.Documents.Push
{
    public class SaveDocumentPushTrigger : DocumentPushTrigger<SaveDocumentCommand>
    {
        protected override bool NotifyViaExternalServices => true;

        public override int Order => 3;

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<SaveDocumentAction>();
        }

        protected override string GetNotificationTitle(SaveDocumentCommand args, Profile receiver)
        {
            var noteSticker = Service<SaveDocumentNoteStickerFactory>.GetInstance().CreateNoteSticker(args.Document, args.HistoryItem, receiver);
            return noteSticker.Text;
        }

        protected override List<Profile> GetReceiversProfiles(SaveDocumentCommand args)
        {
            var profiles = new List<Profile>();
            // With no started implementations the loop never runs and the returned list stays
            // empty.
            var startedImplementations = args.Document.StartedImplementation();
            foreach (var item in startedImplementations)
            {
                var responsibles = DocumentMembership.GetImplementationSlotResponsibleScope(item);
                profiles.AddRange(responsibles);

                var responsibleOrgUnits = DocumentMembership.GetImplementationSlotResponsibleOrgUnitScope(item);
                profiles.AddRange(responsibleOrgUnits);
            }
            // The list is not deduplicated, so a person in both a slot's responsible scope and its
            // org-unit scope appears twice.
            return profiles;
        }
    }
}

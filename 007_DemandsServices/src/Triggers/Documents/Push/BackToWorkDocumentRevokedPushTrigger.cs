/*
 * Also runs on BackToWorkDocumentAction and notifies the people tied to the command's revoked
 * slots, also through external services. The title is the document title and the text is a
 * per-receiver note sticker. ExceptSelfHistoryItem is turned on.
 */
using System.Collections.Generic;
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;
using Demands.Services.NoteStickers.Factories;

namespace Demands.Services.Triggers.Documents.Push
{
    public class BackToWorkDocumentRevokedPushTrigger : DocumentPushTrigger<BackToWorkDocumentCommand>
    {
        protected override bool ExceptSelfHistoryItem
        {
            get
            {
                return true;
            }
        }

        protected override bool NotifyViaExternalServices
        {
            get
            {
                return true;
            }
        }

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<BackToWorkDocumentAction>();
        }

        protected override string GetNotificationTitle(BackToWorkDocumentCommand args, Profile receiver)
        {
            return args.Document.Title;
        }

        protected override string GetNotificationText(BackToWorkDocumentCommand args, Profile receiver)
        {
            // The sticker is built from the document, history item and receiver, so the text can
            // differ per receiver.
            return Service<BackToWorkDocumentNoteSticker>.GetInstance().CreateNoteSticker(args.Document, args.HistoryItem, receiver).Text;
        }

        protected override List<Profile> GetReceiversProfiles(BackToWorkDocumentCommand args)
        {
            // The responsible scopes of all revoked slots are added first, then the org unit
            // scopes of all of them, so the list is grouped by kind rather than by slot.
            var list = new List<Profile>();
            foreach (var item in args.RevokedSlots)
            {
                var profiles = DocumentMembership.GetImplementationSlotResponsibleScope(item);
                list.AddRange(profiles);
            }

            foreach (var item in args.RevokedSlots)
            {
                var profiles = DocumentMembership.GetImplementationSlotResponsibleOrgUnitScope(item);
                list.AddRange(profiles);
            }

            // Nothing is deduplicated, so a profile in both scopes appears twice. No revoked slots
            // yields an empty list.
            return list;
        }
    }
}

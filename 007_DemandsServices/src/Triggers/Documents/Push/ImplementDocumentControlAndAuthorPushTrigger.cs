/*
 * Also runs on ImplementDocumentAction and notifies document control, the slot's multiaddress
 * supervisors and the document author, also through external services. The title is built per
 * receiver from the implement note sticker.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;
using Demands.Services.NoteStickers.Factories;

namespace Demands.Services.Triggers.Documents.Push
{
    public class ImplementDocumentControlAndAuthorPushTrigger : DocumentPushTrigger<ImplementDocumentCommand>
    {
        protected override bool NotifyViaExternalServices
        {
            get
            {
                return true;
            }
        }

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<ImplementDocumentAction>();
        }

        protected override string GetNotificationTitle(ImplementDocumentCommand args, Profile receiver)
        {
            // The title varies per receiver because the sticker factory receives the receiver.
            // Only its Text is used.
            return Service<ImplementDocumentNoteStickerFactory>.GetInstance().CreateNoteSticker(args.Document, args.HistoryItem, receiver).Text;
        }

        protected override List<Profile> GetReceiversProfiles(ImplementDocumentCommand args)
        {
            // Union drops duplicates and keeps first-seen order: control, then slot supervisors,
            // then author. For example, an author who is also in control is listed once, in the
            // control position.
            return DocumentMembership.GetDocumentControlScope(args.Document)
                .Union(DocumentMembership.GetImplementationSlotMultiaddressSupervisorsScope(args.Slot))
                .Union(DocumentMembership.GetDocumentAuthorScope(args.Document)).ToList();
        }
    }
}

/*
 * Notifies the members of the implementation slot revoked by the command, with external delivery
 * on. The notification text is not fixed. A note sticker factory builds it for each receiver from
 * the document, the history item and that receiver.
 */
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;
using Demands.Services.NoteStickers.Factories;

namespace Demands.Services.Triggers.Documents.Push
{
    public class RevokeImplementationSlotDocumentPushTrigger : DocumentPushTrigger<RevokeImplementationSlotDocumentCommand>
    {
        protected override bool NotifyViaExternalServices => true;

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<RevokeImplementationSlotDocumentAction>();
        }

        protected override string GetNotificationText(RevokeImplementationSlotDocumentCommand args, Profile receiver)
        {
            // The factory is resolved through Service.GetInstance on each call, and only the
            // sticker's Text is kept.
            var text = Service<RevokeImplementationSlotDocumentNoteStickerFactory>.GetInstance().CreateNoteSticker(args.Document, args.HistoryItem, receiver).Text;
            return text;
        }

        protected override List<Profile> GetReceiversProfiles(RevokeImplementationSlotDocumentCommand args)
        {
            return DocumentMembership.GetImplementationSlotMemberScope(args.Slot);
        }
    }
}

/*
 * Notifies members of an edited implementation slot, also through external services. The body text
 * comes from the edit-slot note sticker and is built per receiver.
 */
using System.Collections.Generic;
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;
using Demands.Services.NoteStickers.Factories;

namespace Demands.Services.Triggers.Documents.Push
{
    public class EditImplementationSlotDocumentPushTrigger : DocumentPushTrigger<EditImplementationSlotDocumentCommand>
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
            builder.Add<EditImplementationSlotDocumentAction>();
        }

        protected override string GetNotificationText(EditImplementationSlotDocumentCommand args, Profile receiver)
        {
            // The sticker gets the document, the command's history item and the receiver, so the
            // text can vary per receiver. Only Text is used.
            return Service<EditImplementationSlotDocumentNoteStickerFactory>.GetInstance().CreateNoteSticker(args.Document, args.HistoryItem, receiver).Text;
        }

        protected override List<Profile> GetReceiversProfiles(EditImplementationSlotDocumentCommand args)
        {
            // Current slot members are always included. BeforeEditSlot is used only when
            // ImplementorWasChanged is true, so members of the slot as it was before the edit are
            // notified too.
            var list = DocumentMembership.GetImplementationSlotMemberScope(args.Slot);
            if (args.ImplementorWasChanged)
            {
                // The lists are appended, not merged, so a member present both before and after
                // the edit appears twice.
                list.AddRange(DocumentMembership.GetImplementationSlotMemberScope(args.BeforeEditSlot));
            }
            
            return list;
        }
    }
}

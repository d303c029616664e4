/*
 * Notifies the members of every implementation slot added by an AddImplementationDocumentAction,
 * also through external services. The body text is built per receiver from the add-implementation
 * note sticker.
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
    public class AddImplementationDocumentPushTrigger : DocumentPushTrigger<AddImplementationDocumentCommand>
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
            builder.Add<AddImplementationDocumentAction>();
        }

        protected override string GetNotificationText(AddImplementationDocumentCommand args, Profile receiver)
        {
            // The sticker gets the document, history item and receiver, so the text can differ
            // between receivers. The title is not overridden here.
            return Service<AddImplementationDocumentNoteStickerFactory>.GetInstance().CreateNoteSticker(args.Document, args.HistoryItem, receiver).Text;
        }
        
        protected override List<Profile> GetReceiversProfiles(AddImplementationDocumentCommand args)
        {
            // Scopes are concatenated, not deduplicated, so a profile in two added slots appears
            // twice. No added slots gives an empty list.
            return args.AddedImplementationSlots.SelectMany(DocumentMembership.GetImplementationSlotMemberScope).ToList();
        }
    }
}

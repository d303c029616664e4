/*
 * Notifies the document's author scope when an AcceptDocumentAction runs, also through external
 * services. Each receiver gets a title built from the accept note sticker.
 */
using System.Collections.Generic;
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;
using Demands.Services.NoteStickers.Factories;

namespace Demands.Services.Triggers.Documents.Push
{
    public class AcceptDocumentAuthorPushTrigger : DocumentPushTrigger<AcceptDocumentCommand>
    {
        protected override bool NotifyViaExternalServices
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The sticker is created from the document, the command's history item and the receiver,
        /// so each receiver can get a different title. Only its Text is used.
        /// </summary>
        protected override string GetNotificationTitle(AcceptDocumentCommand args, Profile receiver)
        {
            return Service<AcceptDemandNoteStickerFactory>.GetInstance().CreateNoteSticker(args.Document, args.HistoryItem, receiver).Text;
        }

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<AcceptDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(AcceptDocumentCommand args)
        {
            return DocumentMembership.GetDocumentAuthorScope(args.Document);
        }
    }
}

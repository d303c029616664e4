/*
 * Notifies the responsibles of each approvement slot reset by an EditApprovementDocumentAction,
 * also through external services.
 */
using System.Collections.Generic;
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;
using Demands.Services.NoteStickers.Factories;

namespace Demands.Services.Triggers.Documents.Push
{
    public class EditApprovementDocumentPushTrigger : DocumentPushTrigger<EditApprovementDocumentCommand>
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
            builder.Add<EditApprovementDocumentAction>();
        }

        /// <summary>
        /// Here the body is the document title and the title is the note sticker text, the reverse
        /// of BackToWorkDocumentRevokedPushTrigger.
        /// </summary>
        protected override string GetNotificationText(EditApprovementDocumentCommand args, Profile receiver)
        {
            return args.Document.Title;
        }

        protected override string GetNotificationTitle(EditApprovementDocumentCommand args, Profile receiver)
        {
            // The sticker is built per receiver from the document and the command's history item,
            // so titles can differ between receivers.
            return Service<EditApprovementDocumentNoteStickerFactory>.GetInstance().CreateNoteSticker(args.Document, args.HistoryItem, receiver).Text;
        }

        protected override List<Profile> GetReceiversProfiles(EditApprovementDocumentCommand args)
        {
            // Only reset slots contribute. With none reset the list is empty, and a profile
            // responsible for two reset slots is listed twice.
            var list = new List<Profile>();
            foreach (var item in args.ResetApprovementSlots)
            {
                var profiles = DocumentMembership.GetApprovementSlotResponsibleScope(item);
                list.AddRange(profiles);
            }

            return list;
        }
    }
}

/*
 * Produces only discussion-message texts. The general sticker and history-text hooks both return
 * false, and the public CanCreateDiscussionNoteSticker selects history items whose type is the
 * send-message name. The author of such a text is the initiator of the profile history item.
 */
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Profiles;

namespace Demands.Services.NoteStickers.Factories
{
    public class DiscussionNoteStickerFactory : NoteStickerFactory<IDocumentCommand>
    {
        protected override bool CanCreate(NoteStickerSource<IDocumentCommand> source)
        {
            return false;
        }

        protected override bool CanCreateProfileHistoryText(NoteStickerSource<IDocumentCommand> source)
        {
            return false;
        }

        /// <summary>
        /// Returns null when no profile history item is passed, since the parameter defaults to
        /// null.
        /// </summary>
        protected override Profile GetAuthorProfile(DocumentHistoryItem item, ProfileHistoryItem prifileHistoryItem = null)
        {
            return prifileHistoryItem?.Initiator;
        }
        
        protected override string GetSimpleTextTemplate(NoteStickerSource<IDocumentCommand> source, ProfileHistoryItem profileHistoryItem)
        {
            // Reads source.ProfileHistoryItem, not the parameter. When the initiator and receiver
            // ids match, the address is empty, so no stray space appears before the next word.
            var address = source.ProfileHistoryItem.Initiator.Id != source.ProfileHistoryItem.Receiver.Id
                ? " вам"
                : "";

            return $"[author] отправил[ending]{address} новое сообщение.";
        }

        public override bool CanCreateDiscussionNoteSticker(ProfileHistoryItem historyItem)
        {
            return historyItem.Type == nameof(ProfileHistoryItemType.SendDiscussionMessage);
        }
    }
}

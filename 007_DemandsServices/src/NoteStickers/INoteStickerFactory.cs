/*
 * Builds note stickers from document history items for a receiver, and builds sticker text from
 * profile history items. The Create methods are paired with CanCreate checks for the same inputs.
 */
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Services.NoteStickers;

public interface INoteStickerFactory
{
    bool CanCreateNoteSticker(Document document, DocumentHistoryItem historyItem, Profile receiver);
    bool CanCreateDiscussionNoteSticker(ProfileHistoryItem historyItem);
    NoteSticker CreateNoteSticker(Document document, DocumentHistoryItem historyItem, Profile receiver);
    string CreateNoteStickerText(ProfileHistoryItem profileHistoryItem);
    bool CanCreateNoteSticker(ProfileHistoryItem profileHistoryItem);
}

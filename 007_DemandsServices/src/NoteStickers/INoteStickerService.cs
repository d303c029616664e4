using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Services.NoteStickers;

public interface INoteStickerService
{
    /// <summary>
    /// Nullable because the receiver may have no sticker for the document.
    /// </summary>
    NoteSticker? Get(Document demand, Profile receiver);

    /// <summary>
    /// The activity text of a profile history item; null when no factory has one for it.
    /// </summary>
    string? GetText(ProfileHistoryItem profileHistoryItem);
}

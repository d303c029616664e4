using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Services.NoteStickers;

/// <summary>
/// The note sticker a receiver sees on a document: built from the newest history item for which a
/// registered factory of that item's command has a note for the receiver.
/// </summary>
public class NoteStickerService(IEnumerable<INoteStickerFactory> factories) : INoteStickerService
{
    public NoteSticker? Get(Document demand, Profile receiver)
    {
        foreach (var item in demand.History.OrderByDescending(x => x.Date))
        {
            var factory = factories.FirstOrDefault(x => x.CanCreateNoteSticker(demand, item, receiver));
            if (factory != null)
            {
                return factory.CreateNoteSticker(demand, item, receiver);
            }
        }

        return null;
    }

    /// <summary>
    /// A discussion item is written by the factory of discussions, any other by the first factory of
    /// its command that has a text for it.
    /// </summary>
    public string? GetText(ProfileHistoryItem profileHistoryItem)
    {
        var factory = factories.FirstOrDefault(x => x.CanCreateDiscussionNoteSticker(profileHistoryItem))
                      ?? factories.FirstOrDefault(x => x.CanCreateNoteSticker(profileHistoryItem));
        return factory?.CreateNoteStickerText(profileHistoryItem);
    }
}

/*
 * Builds a note sticker for a user taking a document under control. It is shown only to the
 * receiver whose appointment is the author's, with a fixed "took the document under control" text.
 */
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.NoteStickers.Factories;

public class SetOneselfControllerDocumentNoteStickerFactory: 
    NoteStickerFactory<SetOneselfControllerDocumentCommand>
{
    protected override bool CanCreate(
        NoteStickerSource<SetOneselfControllerDocumentCommand> source)
    {
        return source.Receiver.Appointment == 
               source.HistoryItem.Profile.Appointment;
    }

    protected override string GetTextTemplate(
        NoteStickerSource<SetOneselfControllerDocumentCommand> source) =>
        "[author] взял[ending] документ на контроль."; 
}

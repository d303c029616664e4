/*
 * Builds a note sticker for answering a document, shown only to the receiver whose appointment is
 * the author's, with a fixed "answered the document" text.
 */
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.NoteStickers.Factories;

public class SetAnswerDocumentNoteStickerFactory: 
    NoteStickerFactory<SetAnswerDocumentCommand>
{
    protected override bool CanCreate(
        NoteStickerSource<SetAnswerDocumentCommand> source)
    {
        return source.HistoryItem.Profile.Appointment ==
               source.Receiver.Appointment;
    }

    protected override string GetTextTemplate(
        NoteStickerSource<SetAnswerDocumentCommand> source) =>
        "[author] ответил[ending] на документ.";
}

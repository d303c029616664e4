/*
 * Builds note stickers for sending a document to acquaintance. A sticker is made only for a
 * receiver whose appointment Id owns one of the acquaintance slots the command started. The remark
 * is the command's comment.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.NoteStickers.Factories;

public class SendToAcquaintanceDocumentNoteStickerFactory: 
    NoteStickerFactory<SendToAcquaintanceDocumentCommand>
{
    protected override bool CanCreate(
        NoteStickerSource<SendToAcquaintanceDocumentCommand> source)
    {
        return source
            .Command
            .StartedAcquaintanceSlots
            .Any(x => x.Owner.Id == source.Receiver.Appointment.Id);
    }
    protected override string GetSimpleTextTemplate(
        NoteStickerSource<SendToAcquaintanceDocumentCommand> source,
        ProfileHistoryItem? profileHistoryItem = null)
    {
        var receiver = source.Receiver.Appointment;
        // Uses the same Id test as CanCreate. An owner gets "acquainted you with the document",
        // and anyone else gets "sent the document for acquaintance".
        var simpleText = source
            .Command
            .StartedAcquaintanceSlots
            .Any(x => x.Owner.Id == receiver.Id)
                ? "[0] ознакомил[e0] вас с документом"
                : "[0] отправил[e0] документ на ознакомление";
        return ProcessTemplate(simpleText, source);
    }

    protected override string GetRemark(
        NoteStickerSource<SendToAcquaintanceDocumentCommand> source) =>
        source.Command.Comment;
}

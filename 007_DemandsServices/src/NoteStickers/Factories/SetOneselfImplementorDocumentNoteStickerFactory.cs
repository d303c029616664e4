/*
 * Builds note stickers for a user taking a document for implementation. They go to the author and
 * to any receiver holding a control seat over the new implementation slot. The text goes through
 * ProcessTemplate with no extra arguments, and the remark is the command's comment.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;

namespace Demands.Services.NoteStickers.Factories;

public class SetOneselfImplementorDocumentNoteStickerFactory: 
    NoteStickerFactory<SetOneselfImplementorDocumentCommand>
{
    protected override bool CanCreate(
        NoteStickerSource<SetOneselfImplementorDocumentCommand> source)
    {
        return source.Receiver.Appointment == 
               source.HistoryItem.Profile.Appointment ||
               source.Document.HasControlSeat(
                   source.Receiver.Appointment,
                   source.Command.NewImplementationSlot);
    }

    protected override string GetTextTemplate(
        NoteStickerSource<SetOneselfImplementorDocumentCommand> source) =>
        ProcessTemplate(
            "[0] взял[e0] документ на исполнение.",
            source);

    protected override string GetRemark(
        NoteStickerSource<SetOneselfImplementorDocumentCommand> source) =>
        source.Command.Comment;
}

/*
 * Builds note stickers for setting or removing an implementation deadline. When the command has an
 * implementation slot, only holders of a control seat over that slot get the sticker. Otherwise
 * the author and the delegation signer do. The text names the implementor and the new date.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.Core.Model.Extensions;

namespace Demands.Services.NoteStickers.Factories;

public class SetDeadlineNoteStickerFactory: 
    NoteStickerFactory<SetDeadlineDocumentCommand>
{
    protected override bool CanCreate(
        NoteStickerSource<SetDeadlineDocumentCommand> source)
    {
        if (source.Command.ImplementationSlot != null)
        {
            return source.Document.HasControlSeat(
                source.Receiver.Appointment,
                source.Command.ImplementationSlot);
        }

        // This line runs only when ImplementationSlot is null, so instructor is the delegation
        // signer or null.
        var instructor = source.Command.ImplementationDelegation?.Signer
            ?? source.Command.ImplementationSlot?.Owner;
        return source.Receiver.Appointment ==
               source.HistoryItem.Profile.Appointment 
               || source.Receiver.Appointment == instructor;
    }

    protected override string GetTextTemplate(
        NoteStickerSource<SetDeadlineDocumentCommand> source)
    {
        string? newDeadline = source.Command.NewDeadline?.ToString("dd.MM.yyyy");
        var implementor = source.Command.ImplementationDelegation?.Signer
            ?? source.Command.ImplementationSlot?.Owner;
        // A null NewDeadline means the deadline was removed. A set deadline is shown as two-digit
        // day, two-digit month and four-digit year, separated by dots.
        var template = newDeadline != null 
            ? $"[0] установил[e0] [1:d] новый срок на {newDeadline}"
            : "[0] убрал[e0] [1:d] срок исполнения";
        // The implementor is null when neither a delegation nor a slot is set, and it is still
        // passed as the single template argument.
        return ProcessTemplate(template, source, new Entity[] { implementor });
    }
}

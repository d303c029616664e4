/*
 * Builds the note for added implementation slots. It is shown to the receiver of the command
 * delegation, to members of any added slot, and to holders of a control seat on one. Owners of
 * added slots get a personal "вам" wording that counts only their own slots; everyone else gets
 * the total count.
 */
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;

namespace Demands.Services.NoteStickers.Factories;

/// <summary>
/// Фабрика заметки истории для команды AddImplementationDocumentCommand.
/// </summary>
public class AddImplementationDocumentNoteStickerFactory : NoteStickerFactory<AddImplementationDocumentCommand>
{
    protected override bool CanCreate(NoteStickerSource<AddImplementationDocumentCommand> source)
    {
        var receiverAppointment = source.Receiver.Appointment;
        // HistoryItem.Command may be null here, so the delegation is read null-conditionally.
        var commandDelegation = source.HistoryItem.Command?.CommandDelegation;
        if (commandDelegation != null && commandDelegation.ReceiverProfile.Appointment == receiverAppointment)
            return true;

        // A single added slot where the receiver is a member or a controller is enough.
        return source.Command.AddedImplementationSlots.Any(x => x.HasMember(receiverAppointment) || source.Document.HasControlSeat(receiverAppointment, x));
    }

    protected override string GetTextTemplate(NoteStickerSource<AddImplementationDocumentCommand> source)
    {
        // The receiver template is null when the receiver owns none of the added slots, which
        // selects the common wording.
        var template = GetReceiverTextTemplateIfPossible(source) ?? GetCommonTextTemplate(source);
        return ProcessTemplate(template, source);
    }

    private string GetReceiverTextTemplateIfPossible(NoteStickerSource<AddImplementationDocumentCommand> source)
    {
        // Only ownership counts, so a member who is not an owner gets the common text.
        var addedSlotsForReceiver = source.Command.AddedImplementationSlots.Where(x => x.Owner == source.Receiver.Appointment).ToList();
        if (addedSlotsForReceiver.IsEmpty())
            return null;

        // Counts only the receiver's slots. For example, with three slots added and one owned, the
        // text counts one task.
        var declension = addedSlotsForReceiver.Count.ToQuantity("задачу", "задачи");
        return $"[0] добавил[e0] вам {declension}.";
    }

    private string GetCommonTextTemplate(NoteStickerSource<AddImplementationDocumentCommand> source)
    {
        var declension = source.Command.AddedImplementationSlots.Count.ToQuantity("задачу", "задачи");
        return $"[0] добавил[e0] {declension}.";
    }
}

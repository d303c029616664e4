/*
 * Builds the note for a revoked implementation slot. A receiver qualifies as the receiver of the
 * history item's command delegation, as a slot member, or as a control-seat holder for the slot.
 * Slot members are told the task was taken from them, and the remark is the title of the slot's
 * task.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;

namespace Demands.Services.NoteStickers.Factories
{
    // + Отозвано выполнение
    public class RevokeImplementationSlotDocumentNoteStickerFactory
        : NoteStickerFactory<RevokeImplementationSlotDocumentCommand>
    {
        protected override bool CanCreate(NoteStickerSource<RevokeImplementationSlotDocumentCommand> source)
        {
            var appointment = source.Receiver.Appointment;

            // The history item's command may be null; the delegation check is then skipped and the
            // slot checks decide.
            var delegation = source.HistoryItem.Command?.CommandDelegation;
            if (delegation != null && delegation.ReceiverProfile.Appointment == appointment)
            {
                return true;
            }

            return source.Command.Slot.HasMember(appointment)
                || source.Document.HasControlSeat(appointment, source.Command.Slot);
        }

        protected override string GetTextTemplate(NoteStickerSource<RevokeImplementationSlotDocumentCommand> source)
        {
            // Slot members get the "from you" wording; control-seat holders and delegation
            // receivers who are not members get the neutral one.
            var template = source.Command.Slot.HasMember(source.Receiver.Appointment)
                ? "[0] отозвал[e0] у вас выполнение задачи."
                : "[0] отозвал[e0] выполнение задачи.";
            return ProcessTemplate(template, source);
        }

        protected override string GetRemark(NoteStickerSource<RevokeImplementationSlotDocumentCommand> source)
        {
            // Null when the slot has no task.
            return source.Command.Slot.Task?.Title;
        }
    }
}

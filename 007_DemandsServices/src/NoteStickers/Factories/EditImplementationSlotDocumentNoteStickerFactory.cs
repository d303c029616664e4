/*
 * Decides who hears of an edit to an implementation slot and which text they see. A receiver
 * qualifies through the delegation on the history item's command, through membership of the slot
 * before or after the edit, or through a control seat over the edited slot. The text branches
 * check the old slot before the new one, and the remark is the slot's task title.
 */
using Demands.Core;
using System;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;

namespace Demands.Services.NoteStickers.Factories
{
    public class EditImplementationSlotDocumentNoteStickerFactory : NoteStickerFactory<EditImplementationSlotDocumentCommand>
    {
        protected override Boolean CanCreate(NoteStickerSource<EditImplementationSlotDocumentCommand> source)
        {
            var receiverAppointment = source.Receiver.Appointment;
            // Command may be null on the history item. The null-conditional then yields null, and
            // this test is skipped.
            var communicationDocumentCommand = source.HistoryItem.Command?.CommandDelegation;
            if (communicationDocumentCommand != null && communicationDocumentCommand.ReceiverProfile.Appointment == receiverAppointment)
            {
                return true;
            }
            if (source.Command.BeforeEditSlot.HasMember(receiverAppointment))
            {
                return true;
            }
            return source.Command.Slot.HasMember(receiverAppointment) || source.Document.HasControlSeat(receiverAppointment, source.Command.Slot);
        }

        protected override String GetTextTemplate(NoteStickerSource<EditImplementationSlotDocumentCommand> source)
        {
            if (!source.Command.ImplementorWasChanged)
            {
                return ProcessTemplate("[0] отредактировал[e0] задачу.", source);
            }

            // The old slot is checked before the new one. So when the implementor changed and the
            // receiver is in both slots, the text says the task was revoked, not added.
            if (source.Command.BeforeEditSlot.HasMember(source.Receiver.Appointment))
            {
                return ProcessTemplate("[0] отозвал[e0] у вас выполнение задачи.", source);
            }

            if (source.Command.Slot.HasMember(source.Receiver.Appointment))
            {
                return ProcessTemplate("[0] добавил[e0] вам задачу.", source, source.Command.Implementor);
            }

            // Reached when the receiver is linked only by delegation or a control seat. The new
            // implementor fills the second placeholder.
            return ProcessTemplate("[0] отредактировал[e0] задачу и назначил[e0] [1:a] исполнителем.", source,
                source.Command.Implementor);

        }

        protected override string GetRemark(NoteStickerSource<EditImplementationSlotDocumentCommand> source)
        {
            // Null when the slot has no task.
            return source.Command.Slot.Task?.Title;
        }
    }
}

/*
 * Builds the note for a slot returned to work. A receiver qualifies as a member of the slot, as
 * the holder of a control seat for it, or as the appointment of the profile that ran the command.
 * The text passes the slot owner to ProcessTemplate, and the command's comment becomes the remark.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;

namespace Demands.Services.NoteStickers.Factories
{
    // + Вернул в работу
    public class ReturnToWorkDocumentNoteStickerFactory : NoteStickerFactory<ReturnToWorkDocumentCommand>
    {
        protected override bool CanCreate(NoteStickerSource<ReturnToWorkDocumentCommand> source)
        {
            var receiver = source.Receiver.Appointment;
            if (source.Command.Slot.HasMember(receiver) || source.Document.HasControlSeat(receiver, source.Command.Slot))
            {
                return true;
            }

            // Lets the acting profile get a note about its own action even when it is outside the
            // slot.
            return source.HistoryItem.Profile.Appointment == receiver;
        }

        protected override string GetTextTemplate(NoteStickerSource<ReturnToWorkDocumentCommand> source)
        {
            const string template = "[0] вернул[e0] документ [1:d] на исполнение.";

            return ProcessTemplate(template, source, source.Command.Slot.Owner);
        }

        protected override string GetRemark(NoteStickerSource<ReturnToWorkDocumentCommand> source)
        {
            return source.Command.Comment;
        }
    }
}

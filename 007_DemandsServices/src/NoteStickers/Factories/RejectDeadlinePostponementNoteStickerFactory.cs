/*
 * Decides who gets a note when a deadline postponement is rejected, and how it is worded. A
 * receiver qualifies by holding a control seat over the command's implementation slot, or by being
 * a member of the postponement. The postponement is taken from the delegation when there is one
 * and from the slot otherwise. The text passes the postponement's initiator to ProcessTemplate and
 * shows the requested new deadline, and the command's comment becomes the remark.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;
using Demands.Services.Extensions;

namespace Demands.Services.NoteStickers.Factories
{
    // + Руководитель отклонил перенос срока
    // - Доп.участник отклонил перенос срока 
    // - Делегат отклонил перенос срока 
    // - Исполнитель отклонил перенос срока
    // - Докладчик отклонил перенос срока
    public class RejectDeadlinePostponementNoteStickerFactory
        : NoteStickerFactory<RejectDeadlinePostponementDocumentCommand>
    {
        protected override bool CanCreate(NoteStickerSource<RejectDeadlinePostponementDocumentCommand> source)
        {
            // The slot null check comes first, so HasControlSeat is only called when a slot
            // exists.
            var isControlSeat = source.Command.ImplementationSlot != null
                && source.Document.HasControlSeat(source.Receiver.Appointment, source.Command.ImplementationSlot);
            var isDeadlinePostponementMember = (source.Command.ImplementationDelegation?.DeadlinePostponement
                    ?? source.Command.ImplementationSlot?.DeadlinePostponement)
                .HasMember(source.Receiver.Appointment);
            return isControlSeat || isDeadlinePostponementMember;
        }
        protected override string GetTextTemplate(NoteStickerSource<RejectDeadlinePostponementDocumentCommand> source)
        {
            // Formats the date as a two-digit day, a two-digit month and a four-digit year
            // separated by dots; a null new deadline yields null, which interpolates as an empty
            // string.
            var newDeadlineText = GetImplementationTask(source.Command)
                .DeadlinePostponement.NewDeadline?
                .ToString("dd.MM.yyyy");

            var deadlinePostponement = source.Command.ImplementationDelegation?.DeadlinePostponement
                    ?? source.Command.ImplementationSlot?.DeadlinePostponement;

            // The numbered markers are left for ProcessTemplate, which also receives the
            // initiator.
            var template = $"[0] отклонил[e0] [1:d] перенос срока на {newDeadlineText}";

            return ProcessTemplate(template, source, deadlinePostponement.Initiator);
        }

        protected override string GetRemark(NoteStickerSource<RejectDeadlinePostponementDocumentCommand> source)
        {
            return source.Command.Comment;
        }

        /// <summary>
        /// The cast gives both operands of ?? the IImplementationTask type, so the delegation is
        /// preferred and the slot is used only when the delegation is null.
        /// </summary>
        private static IImplementationTask GetImplementationTask(RejectDeadlinePostponementDocumentCommand args)
        {
            return (IImplementationTask)args.ImplementationDelegation ?? args.ImplementationSlot;
        }
    }
}

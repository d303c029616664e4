/*
 * Decides who is told about a deadline postponement request, and how it is worded. Eligibility
 * matches the reject factory: a control seat over the implementation slot, or membership in the
 * postponement, which is taken from the delegation first and from the slot second. The text passes
 * the postponement's decision maker to ProcessTemplate and includes the requested new deadline.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;
using Demands.Services.Extensions;

namespace Demands.Services.NoteStickers.Factories
{
    // + Запрошен перенос срока
    public class RequestDeadlinePostponementNoteStickerFactory : NoteStickerFactory<RequestDeadlinePostponementDocumentCommand>
    {
        protected override bool CanCreate(NoteStickerSource<RequestDeadlinePostponementDocumentCommand> source)
        {
            // HasControlSeat runs only when the command carries a slot.
            var isControlSeat = source.Command.ImplementationSlot != null
                && source.Document.HasControlSeat(source.Receiver.Appointment, source.Command.ImplementationSlot);
            var isDeadlinePostponementMember = (source.Command.ImplementationDelegation?.DeadlinePostponement
                    ?? source.Command.ImplementationSlot?.DeadlinePostponement)
                .HasMember(source.Receiver.Appointment);

            return isControlSeat || isDeadlinePostponementMember;
        }

        protected override string GetTextTemplate(NoteStickerSource<RequestDeadlinePostponementDocumentCommand> source)
        {
            // With no new deadline the null-conditional yields null, which interpolates as an
            // empty string in the template.
            var newDeadlineText = GetImplementationTask(source.Command)
                .DeadlinePostponement.NewDeadline?
                .ToString("dd.MM.yyyy");

            var deadlinePostponement = source.Command.ImplementationDelegation?.DeadlinePostponement
                    ?? source.Command.ImplementationSlot?.DeadlinePostponement;

            var template = $"[0] запросил[e0] у [1:g] перенос срока на {newDeadlineText}";

            // Here the second party is the decision maker who is being asked, not the initiator.
            return ProcessTemplate(template, source, deadlinePostponement.DecisionMaker);
        }

        private static IImplementationTask GetImplementationTask(RequestDeadlinePostponementDocumentCommand args)
        {
            return (IImplementationTask)args.ImplementationDelegation ?? args.ImplementationSlot;
        }
    }
}

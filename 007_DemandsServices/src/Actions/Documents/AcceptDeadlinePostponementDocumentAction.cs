/*
 * Lets an appointee accept a deadline postponement proposed to them on an implementation slot or
 * on one of its delegations. GetTasksWithProposedDeadlinePostponement gathers the slots and
 * delegations whose postponement is proposed to the profile's appointment, and it drives the rest.
 * CanExecute needs at least one such task. CreateBlanks turns each task into one command. Validate
 * rejects a command whose task is not in that set. Execute marks the postponement accepted and
 * moves the task's deadline to the proposed one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents
{
    public sealed class AcceptDeadlinePostponementDocumentAction : AcceptDeadlinePostponementDocumentAction<Document>
    {
    }

    public abstract class AcceptDeadlinePostponementDocumentAction<TDocument> 
        : DocumentAction<AcceptDeadlinePostponementDocumentCommand, TDocument> where TDocument : Document
    {
        /// <summary>
        /// Besides the implementation-enabled type and the three allowed states, the action is
        /// offered only when some task has a postponement proposed to this appointment.
        /// </summary>
        protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
        {
            if (!document.Type.AllowImplementation)
                return false;

            if (!document.State.In(DocumentState.Agreement, DocumentState.Control, DocumentState.Implementation))
                return false;

            return GetTasksWithProposedDeadlinePostponement(document, profile.Appointment).Any();
        }

        protected override void Execute(AcceptDeadlinePostponementDocumentCommand args, TDocument document)
        {
            var implTask = GetImplementationTask(args);
            implTask.DeadlinePostponement.State = DeadlinePostponementState.Accepted;
            // The task's deadline is replaced by the postponement's NewDeadline, so the accepted
            // date becomes the task's effective deadline.
            implTask.Deadline = implTask.DeadlinePostponement.NewDeadline;
            implTask.DeadlinePostponement.Comment = args.Comment;
        }

        protected override List<AcceptDeadlinePostponementDocumentCommand> CreateBlanks(TDocument document, Profile profile, DocumentCommandDelegation delegation = null)
        {
            // Each task yields one blank. The as casts fill whichever of ImplementationSlot and
            // ImplementationDelegation matches the task's runtime type and leave the other null.
            return GetTasksWithProposedDeadlinePostponement(document, profile.Appointment).
                Select(x =>
                    new AcceptDeadlinePostponementDocumentCommand
                    {
                        Document = document,
                        Profile = profile,
                        CommandDelegation = delegation,
                        ImplementationSlot = x as ImplementationSlot,
                        ImplementationDelegation = x as ImplementationDelegation,
                        Comment = string.Empty
                    }).ToList();
        }

        private IEnumerable<IImplementationTask> GetTasksWithProposedDeadlinePostponement(TDocument document, Core.Model.Organization.Appointment appointment)
        {
            // The null check runs first so that IsProposedTo is never called on a missing
            // postponement.
            var implSlotsWithDeadlinePostponement = document.Implementation.
                Where(x => x.DeadlinePostponement != null).
                Where(x => x.DeadlinePostponement.IsProposedTo(appointment));
            // Delegations are flattened from every implementation slot, so a postponement proposed
            // on any delegation is found too.
            var implDelegationsWithDeadlinePostponement = document.Implementation.
                SelectMany(x => x.Delegations).
                Where(x => x.DeadlinePostponement != null).
                Where(x => x.DeadlinePostponement.IsProposedTo(appointment));
            // Union merges both sets and drops duplicates by default equality.
            return implSlotsWithDeadlinePostponement.
                Cast<IImplementationTask>().
                Union(implDelegationsWithDeadlinePostponement);
        }

        protected override void Validate(AcceptDeadlinePostponementDocumentCommand command, TDocument document)
        {
            var implTask = GetImplementationTask(command);
            // The set is rebuilt from the document rather than trusting the command, so a task
            // proposed to another appointment is rejected.
            if (!GetTasksWithProposedDeadlinePostponement(document, command.Profile.Appointment).Contains(implTask))
                throw new ValidationException("Вы не можете принимать решение по данному переносу срока");
        }

        /// <summary>
        /// A delegation takes precedence over a slot when both are set; the result is null when
        /// neither is.
        /// </summary>
        private static IImplementationTask GetImplementationTask(AcceptDeadlinePostponementDocumentCommand args)
            => args.ImplementationDelegation as IImplementationTask ?? args.ImplementationSlot;
    }
}

/*
 * Lets an implementer ask for a later deadline on a task. Candidates are the pending or started
 * delegations signed by the profile's appointment, plus the pending or started implementation
 * slots it owns, unless that appointment is also the document author's. Only tasks that have a
 * deadline are kept. CanExecute checks the document type, the state and that a candidate exists,
 * and CreateBlanks proposes one command per candidate. Validate rechecks the chosen task and the
 * new date, and Execute attaches a fresh Proposed postponement addressed to the task's decision
 * maker.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents
{
    public sealed class RequestDeadlinePostponementDocumentAction : RequestDeadlinePostponementDocumentAction<Document> { }
    
    public abstract class RequestDeadlinePostponementDocumentAction<TDocument> : DocumentAction<RequestDeadlinePostponementDocumentCommand, TDocument>
        where TDocument : Document
    {
        protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
        {
            if (!document.Type.AllowImplementation)
                return false;

            if (!document.State.In
			(
				DocumentState.Signing,
				DocumentState.Actual,
				DocumentState.WorkingOut
			))
                return false;

            return this.GetTasksWhereCanRequestDeadlinePostponement(document, profile).Any();
        }

        protected override void Execute(RequestDeadlinePostponementDocumentCommand args, TDocument document)
        {
            var task = GetImplementationTask(args);

            // Any earlier postponement on the task is replaced, whatever its state. NewDeadline
            // keeps only the date part, so a request for 15:30 on some day is stored as midnight
            // of that day.
            task.DeadlinePostponement = new DeadlinePostponement
            {
                NewDeadline = args.NewDeadline.Date,
                Initiator = args.Profile,
                State = DeadlinePostponementState.Proposed,
                DecisionMaker = task.GetDeadlinePostponementDecisionMaker(),
                Comment = args.Comment,
                CreateTime = SystemTime.Now
            };
        }

        protected override List<RequestDeadlinePostponementDocumentCommand> CreateBlanks(TDocument document, Profile profile, DocumentCommandDelegation delegation = null)
        {
            return this.GetTasksWhereCanRequestDeadlinePostponement(document, profile).Select
            (
                x => new RequestDeadlinePostponementDocumentCommand
                {
                    Document = document,
                    Profile = profile,
                    CommandDelegation = delegation,
                    NewDeadline = x.Deadline.Value.AddDays(1),
                    ImplementationSlot = x as ImplementationSlot,
                    ImplementationDelegation = x as ImplementationDelegation,
                    Comment = string.Empty
                }
            ).ToList();
        }

        protected override void Validate(RequestDeadlinePostponementDocumentCommand args, TDocument document)
        {
            var task = GetImplementationTask(args);

            if (!GetTasksWhereCanRequestDeadlinePostponement(document, args.Profile).Contains(task))
                throw new ValidationException();

            // The full date and time are compared with the current deadline, so a request for the
            // unchanged deadline is refused.
            if (args.NewDeadline == task.Deadline)
                throw new ValidationException();
        }

        private IEnumerable<IImplementationTask> GetTasksWhereCanRequestDeadlinePostponement(TDocument document, Profile profile)
        {
            var delegations = document.PendingAndStartedImplementation().SelectMany(x => x.PendingAndStartedDelegations()).Where(x => x.Signer == profile.Appointment);
            // An owner who is also the author's appointment is excluded from the slots, but
            // delegations that owner signs still qualify.
            var slots = document.PendingAndStartedImplementation().Where(x => x.Owner == profile.Appointment && x.Owner != document.AuthorProfile.Appointment);

            // Tasks without a deadline are dropped after the union, because the default new
            // deadline is derived from the current one.
            return delegations.Cast<IImplementationTask>().Union(slots).Where(x => x.Deadline.HasValue);
        }

        private static IImplementationTask GetImplementationTask(RequestDeadlinePostponementDocumentCommand args)
        {
            // A delegation takes priority over the slot when both are set.
            return args.ImplementationDelegation ?? (IImplementationTask)args.ImplementationSlot;
        }
    }
}

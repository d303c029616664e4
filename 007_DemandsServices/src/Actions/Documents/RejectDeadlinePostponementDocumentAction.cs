/*
 * Lets the appointment a deadline postponement was proposed to turn it down.
 * GetTasksWithProposedDeadlinePostponement finds the candidate tasks among the document's
 * implementation slots and their delegations. CanExecute asks whether any candidates exist, and
 * CreateBlanks makes one command per candidate. Validate checks that the chosen task is still a
 * candidate, and Execute marks its postponement Rejected and stores the comment. A command names
 * its task through either ImplementationSlot or ImplementationDelegation, and
 * GetImplementationTask resolves which one applies.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents
{
    public sealed class RejectDeadlinePostponementDocumentAction : RejectDeadlinePostponementDocumentAction<Document>
    {
    }

    public abstract class RejectDeadlinePostponementDocumentAction<TDocument> : DocumentAction<RejectDeadlinePostponementDocumentCommand, TDocument>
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

            return this.GetTasksWithProposedDeadlinePostponement(document, profile.Appointment).Any();
        }
        
        protected override void Execute(RejectDeadlinePostponementDocumentCommand args, TDocument document)
        {
            var task = GetImplementationTask(args);
            // Execute reads DeadlinePostponement without a null check; the candidate lookup in
            // Validate only admits tasks whose postponement is non-null and proposed to the
            // current appointment.
            task.DeadlinePostponement.State = DeadlinePostponementState.Rejected;
            task.DeadlinePostponement.Comment = args.Comment;
        }

        protected override List<RejectDeadlinePostponementDocumentCommand> CreateBlanks(TDocument document, Profile profile, DocumentCommandDelegation delegation = null)
        {
            // The runtime type of each candidate decides which task field is set: a slot candidate
            // fills ImplementationSlot and a delegation candidate fills ImplementationDelegation,
            // and the "as" cast leaves the other one null; the comment starts empty.
            return this.GetTasksWithProposedDeadlinePostponement(document, profile.Appointment).Select
            (
                x => new RejectDeadlinePostponementDocumentCommand
                {
                    Document = document,
                    Profile = profile,
                    CommandDelegation = delegation,
                    ImplementationSlot = x as ImplementationSlot,
                    ImplementationDelegation = x as ImplementationDelegation,
                    Comment = string.Empty
                }
            ).ToList();
        }

        private IEnumerable<IImplementationTask> GetTasksWithProposedDeadlinePostponement(Document document, Appointment appointment)
        {
            // Slots and delegations are scanned separately, and the null filter keeps IsProposedTo
            // from being called on tasks that have no postponement.
            var implementationSlots = document.Implementation
                .Where(x => x.DeadlinePostponement != null)
                .Where(x => x.DeadlinePostponement.IsProposedTo(appointment));

            var implementationDelegations = document.Implementation
                .SelectMany(x => x.Delegations)
                .Where(x => x.DeadlinePostponement != null)
                .Where(x => x.DeadlinePostponement.IsProposedTo(appointment));

            // Union drops tasks that compare equal, so a task reached both ways appears once; the
            // result is lazy and is evaluated again on each enumeration.
            return implementationSlots.Cast<IImplementationTask>().Union(implementationDelegations);
        }

        protected override void Validate(RejectDeadlinePostponementDocumentCommand command, TDocument document)
        {
            var task = GetImplementationTask(command);

            // The candidate set is rebuilt from command.Document and the command's own profile, so
            // a task from a stale blank, or one proposed to another appointment, fails with a
            // user-facing ValidationException.
            if (!GetTasksWithProposedDeadlinePostponement(command.Document, command.Profile.Appointment).Contains(task))
                throw new ValidationException("Вы не можете принимать решение по данному переносу срока");
        }

        private static IImplementationTask GetImplementationTask(RejectDeadlinePostponementDocumentCommand args)
        {
            // A delegation takes priority: when both fields are set, the slot is ignored.
            return args.ImplementationDelegation ?? (IImplementationTask)args.ImplementationSlot;
        }
    }
}

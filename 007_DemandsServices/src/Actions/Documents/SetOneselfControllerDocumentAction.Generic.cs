/*
 * Lets a profile make itself controller of an implementation task. GetTasks is the single
 * eligibility rule. CanExecute offers the action when at least one eligible task exists,
 * CreateBlanks builds one command per eligible task, and Validate rechecks the chosen task against
 * the same list. Execute then adds a control seat on that task for the profile's appointment.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents
{
    public abstract class SetOneselfControllerDocumentAction<TDocument> : DocumentAction<SetOneselfControllerDocumentCommand, TDocument>
        where TDocument : Document
    {
        protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
        {
            // Offered while the document is on approval or on implementation (the open tasks below
            // are started ones, and no type starts slots before its approval ends); in any other
            // state the action is hidden.
            if (!document.State.In(DocumentState.ApprovementManagement, DocumentState.Approvement, DocumentState.Concerts, DocumentState.Implementing))
                return false;

            // Even in an allowed state, the action stays hidden when the profile has no task it
            // could control.
            return GetTasks(document, profile).Any();
        }

        protected override void Execute(SetOneselfControllerDocumentCommand args, TDocument document)
        {
            // The created seat goes back to the caller through the command's NewSeat.
            args.NewSeat = document.AddSelfAssignedImplementationControlSeat(args.Profile.Appointment, args.Task);
        }

        protected override List<SetOneselfControllerDocumentCommand> CreateBlanks(TDocument document, Profile profile, DocumentCommandDelegation delegation = null)
        {
            return GetTasks(document, profile)
                .Select(x => new SetOneselfControllerDocumentCommand
                {
                    Document = document,
                    Profile = profile,
                    CommandDelegation = delegation,
                    Task = x
                })
                .ToList();
        }

        protected override void Validate(SetOneselfControllerDocumentCommand args, TDocument document)
        {
            if (args.Task == null)
                throw new ValidationException();

            // A task that was eligible when the blank was built may not be eligible now, for
            // example once this appointment already holds a seat on it, so it is checked again
            // here.
            if (!GetTasks(document, args.Profile).Contains(args.Task))
                throw new ValidationException();
        }

        private IEnumerable<ImplementationTask> GetTasks(TDocument document, Profile profile)
        {
            // Only items in Pending, Started or Revision count, and only those whose owner the
            // profile supervises, or any item for a top manager. Items without a task are skipped.
            // Tasks already controlled by this appointment are dropped. Distinct keeps a task
            // shared by several items once.
            return document.Implementation
                .Where(x => x.ImplementationState.In(
                    ImplementationState.Pending, 
                    ImplementationState.Started,
                    ImplementationState.Revision))
                .Where(x => profile.Appointment.IsTopManager() || x.Owner.GetSupervisors().Contains(profile.Appointment))
                .Select(x => x.Task)
                .Where(x => x != null)
                .Where(x => !document.HasControlSeat(profile.Appointment, x))
                .Distinct();
        }   
    }
}

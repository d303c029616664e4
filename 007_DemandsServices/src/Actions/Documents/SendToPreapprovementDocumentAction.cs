/*
 * Lets the approver of a document's approvement slot, or a preapprover inside it, set the list of
 * people who preapprove under them. FillBlank prefills the command from the caller's current
 * active children, Validate checks the slot and that the list changes something, and Execute
 * applies the difference: children missing from the list are revoked, new owners get fresh slots,
 * and revoked slots of listed owners are reactivated. The caller's own started preapprovement
 * slot, found by GetParentSlot, becomes the parent of every slot added or reused, so delegation
 * forms a tree under the approvement slot.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;
using System.Collections.Generic;
using System.Linq;
using Demands.Common;

namespace Demands.Services.Actions.Documents
{
    public class SendToPreapprovementDocumentAction : DocumentAction<SendToPreapprovementDocumentCommand>
    {
        /// <summary>
        /// Revoked owners are never in Preapprovers, so the later reuse query, which needs a listed
        /// owner, cannot pick them up again; new slots start as Preapproving, so they are not
        /// reused either.
        /// </summary>
        protected override void Execute(SendToPreapprovementDocumentCommand args)
        {
            var approvementSlot = args.ApprovementSlot;
            var slotsToRevoke = GetSlotsToRevoke(args);

            slotsToRevoke.ForEach(x => x.PreapprovementState = PreapprovementState.Revoked);
            args.RemovedPreapprovementSlots.AddRange(slotsToRevoke);

            var slotsToAdd = GetSlotsToAdd(args);

            approvementSlot.Preapprovement.AddRange(slotsToAdd);
            args.AddedPreapprovementSlots.AddRange(slotsToAdd);

            // Reuse ignores the old parent, so a revoked slot from another branch is moved under
            // the caller; GetSlotsToAdd skipped these owners because any existing slot, revoked
            // included, blocks a new one.
            var slotsToReuse = GetSlotsToReuse(args);

            slotsToReuse.ForEach(x =>
            {
                x.PreapprovementState = PreapprovementState.Preapproving;
                x.StartDate = SystemTime.Now;
                x.Parent = GetParentSlot(args);
            });
            args.AddedPreapprovementSlots.AddRange(slotsToReuse);
        }

        /// <summary>
        /// When the caller is the approver, only top-level started slots (no parent) are
        /// candidates; otherwise only started children of the caller's own slot. Example: an
        /// approver with active A and B who sends [B, C] revokes A.
        /// </summary>
        private List<PreapprovementSlot> GetSlotsToRevoke(SendToPreapprovementDocumentCommand args)
        {
            var approvementSlot = args.ApprovementSlot;
            
            return (args.Profile.Appointment == approvementSlot.GetApprover()
                    ? approvementSlot.StartedPreapprovement().Where(x => x.Parent == null).ToList()
                    : approvementSlot.StartedPreapprovement().Where(x => x.Parent == GetParentSlot(args)).ToList())
                .Where(x => args.Preapprovers.All(p => p.Appointment != x.Owner)).ToList();
        }

        private List<PreapprovementSlot> GetSlotsToAdd(SendToPreapprovementDocumentCommand args)
        {
            var approvementSlot = args.ApprovementSlot;
            var existingPreapprovers = approvementSlot.Preapprovement.Select(x => x.Owner).ToList();

            return args.Preapprovers
                .Where(x => existingPreapprovers.All(p => p != x.Appointment))
                .Select(x => new PreapprovementSlot
                {
                    Document = args.Document,
                    ApprovementSlot = approvementSlot,
                    Owner = x.Appointment,
                    Comment = x.Comment,
                    PreapprovementState = PreapprovementState.Preapproving,
                    StartDate = SystemTime.Now,
                    Parent = GetParentSlot(args)
                }).ToList();
        }

        /// <summary>
        /// Null when the caller owns no started preapprovement slot in this approvement slot;
        /// SingleOrDefault throws if the caller owns more than one.
        /// </summary>
        private PreapprovementSlot GetParentSlot(SendToPreapprovementDocumentCommand args) =>
            args.ApprovementSlot.StartedPreapprovement().SingleOrDefault(x => x.Owner == args.Profile.Appointment);

        private List<PreapprovementSlot> GetSlotsToReuse(SendToPreapprovementDocumentCommand args) =>
            args.ApprovementSlot.Preapprovement.Where(x => x.PreapprovementState == PreapprovementState.Revoked)
                .Where(x => args.Preapprovers.Any(p => p.Appointment == x.Owner)).ToList();

        protected override bool CanExecute(Document document, Profile profile, IProfileContext context)
        {
            if (!document.State.In(DocumentState.Approving))
                return false;
            if (!context.Permissions.Contains(ProfilePermission.CanProcessDocuments))
                return false;

            return GetApprovementSlot(document, profile) != null || GetPreapprovementSlot(document, profile) != null;
        }

        protected override void Validate(SendToPreapprovementDocumentCommand args)
        {
            if (args.ApprovementSlot == null)
                throw new ValidationException();

            // The command's slot must be the one the caller can act on: the slot they approve,
            // otherwise the slot that holds their own preapprovement.
            var approvementSlot = GetApprovementSlot(args.Document, args.Profile) ??
                                  GetPreapprovementSlot(args.Document, args.Profile)?.ApprovementSlot;
            if (args.ApprovementSlot != approvementSlot)
                throw new ValidationException();

            if (args.Preapprovers.Distinct().Count() != args.Preapprovers.Count)
                throw new ValidationException();

            // Rejects a request that would change nothing, such as resending the current list
            // unchanged.
            if (!GetSlotsToAdd(args).Any() && !GetSlotsToRevoke(args).Any() && !GetSlotsToReuse(args).Any())
                throw new ValidationException();
        }

        protected override void FillBlank(SendToPreapprovementDocumentCommand command)
        {
            var slot = GetPreapprovementSlot(command.Document, command.Profile);

            command.ApprovementSlot = slot?.ApprovementSlot ?? GetApprovementSlot(command.Document, command.Profile);

            // Prefills with the caller's active children; a null slot, when the caller acts only
            // as approver, selects the top-level slots.
            command.Preapprovers = command.ApprovementSlot.Preapprovement
                .Where(x => x.Parent == slot)
                .Where(x => x.PreapprovementState == PreapprovementState.Preapproving)
                .Select(x => new SendToPreapprovementDocumentCommand.Preapprover {Appointment = x.Owner, Comment = x.Comment}).ToList();
        }

        /// <summary>
        /// Slots with purpose ReceiverApproving are skipped unless the document type allows
        /// implementation; GetPreapprovementSlot applies the same filter.
        /// </summary>
        protected virtual ApprovementSlot GetApprovementSlot(Document document, Profile profile) => document.Type.AllowImplementation
                ? document.StartedApprovement().FirstOrDefault(x => x.GetApprover() == profile.Appointment)
                : document.StartedApprovement().Where(x => x.Purpose != "ReceiverApproving")
                    .FirstOrDefault(x => x.GetApprover() == profile.Appointment);

        private PreapprovementSlot GetPreapprovementSlot(Document document, Profile profile) =>
            (document.Type.AllowImplementation ? document.StartedApprovement()
                : document.StartedApprovement().Where(x => x.Purpose != "ReceiverApproving"))
            .SelectMany(x => x.StartedPreapprovement()).FirstOrDefault(x => x.Owner == profile.Appointment);
    }
}

/*
 * Lets an approver who holds signing permission reject a document that is being signed. CanExecute
 * and Validate both rely on GetSlots, the started approvement slots whose approver is the
 * profile's appointment, and FillBlank preselects the first of these. Execute signs the chosen
 * slot with the comment and marks both the slot and the whole document Rejected. It then publishes
 * a scratch list if one was attached directly or comes from the empowerment slot named by the
 * command's delegation.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents
{
    public sealed class RejectDocumentAction : RejectDocumentAction<Document> { }

    public abstract class RejectDocumentAction<TDocument> : DocumentAction<RejectDocumentCommand, TDocument>
        where TDocument : Document
    {
        protected override void Execute(RejectDocumentCommand args, TDocument document)
        {
            args.Slot.Signature = args.Profile.GetSignature(args.Comment);
            args.Slot.ApprovementState = ApprovementState.Rejected;
            // One rejected slot is enough to move the whole document to Rejected.
            document.State = DocumentState.Rejected;

            var scratchList = GetScratchList(args);
            if (scratchList != null)
            {
                scratchList.Publish();
                args.Slot.Signature.ScratchList = args.ScratchList;
            }
        }

        protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
        {
            if (!context.Permissions.Contains(ProfilePermission.SignSigning))
                return false;

            if (document.State != DocumentState.Signing)
                return false;

            var ratifierApprovementSlot = document.GetRatifierApprovementSlot();
            // Once the ratifier's slot is signed, the document can no longer be rejected; a
            // document with no ratifier slot skips this check.
            if (ratifierApprovementSlot != null && ratifierApprovementSlot.ApprovementState == ApprovementState.Signed)
                return false;

            return GetSlots(document, profile).Any();
        }

        protected override void Validate(RejectDocumentCommand args, TDocument document)
        {
            if (args.Slot == null)
                throw new ValidationException();

            // A rejection needs a reason: a comment with non-whitespace text, a scratch list, or
            // both.
            if (args.Comment.IsNullOrWhiteSpace() && args.ScratchList == null)
                throw new ValidationException();

            // The scratch list must be authored by the very same Employee instance as the
            // rejecting profile's, compared by reference.
            if (args.ScratchList != null && !ReferenceEquals(args.ScratchList.Author, args.Profile.Employee))
                throw new ValidationException();

            if (!GetSlots(document, args.Profile).Contains(args.Slot))
                throw new ValidationException();
        }

        protected override void FillBlank(RejectDocumentCommand command, TDocument document)
        {
            // Leaves Slot null when the profile has no matching slot, and Validate then rejects
            // the command.
            command.Slot = GetSlots(document, command.Profile).FirstOrDefault();
        }

        protected virtual IEnumerable<ApprovementSlot> GetSlots(TDocument document, Profile profile)
        {
            return document.StartedApprovement().Where(x => x.GetApprover() == profile.Appointment);
        }

        private ScratchList GetScratchList(RejectDocumentCommand args)
        {
            var scratchList = args.ScratchList;
            if (scratchList != null)
                return scratchList;
            
            if (args.CommandDelegation == null) 
                return null;
            
            // SingleOrDefault yields null when no empowerment slot has the delegation's id, and it
            // throws if more than one does.
            var scratchListSlot = args.Document.Empowerment.SingleOrDefault(x => x.Id == args.CommandDelegation.EmpowermentSlotId);
            return scratchListSlot?.ScratchList;
        }
    }
}

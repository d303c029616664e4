/*
 * Defines document actions, each a generic class over the document type plus a sealed variant
 * fixed to the base Document type. In most actions, CanExecute checks a permission, the document
 * state and a private query for slots or delegations tied to the profile's appointment. Validate
 * reruns that same query and throws ValidationException when the command's slot or delegation is
 * not in the result. FillBlank or CreateBlanks fill commands from the same query, and Execute
 * changes slot signatures, approvement states, drafts or the document state.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;
using JetBrains.Annotations;

namespace Demands.Services.Actions.Documents
{
    /// <summary>
    /// Fixes the generic action to the base Document type, so any document can use it without a
    /// subclass.
    /// </summary>
    public sealed class ReturnToWorkResponsibilityDocumentAction
        : ReturnToWorkResponsibilityDocumentAction<Document>
    {
    }

    public abstract class ReturnToWorkResponsibilityDocumentAction<[JetBrains.Annotations.NotNull] TDocument>
        : DocumentAction<ReturnToWorkResponsibilityDocumentCommand, TDocument>
        where TDocument : Document
    {
        protected override void Execute(ReturnToWorkResponsibilityDocumentCommand args, TDocument document)
        {
            // Only the delegation carried by the command is restarted. The command's slot is used
            // only for the matching check in Validate.
            args.Delegation.Restart();
        }

        protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
        {
            if (!context.Permissions.Contains(ProfilePermission.DocumentSigning)) return false;

            // The action is offered only for Active or Signing documents.
            if (!document.State.In(DocumentState.Active, DocumentState.Signing)) return false;

            // The action is available only when at least one signed delegation can be returned.
            return GetReturnableDelegations(document, profile).Any();
        }

        protected override void Validate(ReturnToWorkResponsibilityDocumentCommand args, TDocument document)
        {
            if (args.Slot == null) throw new ValidationException();

            var returnableDelegations = GetReturnableDelegations(document, args.Profile);

            // The delegation and the slot must match the same entry, so a valid delegation sent
            // with another slot is still rejected.
            if (!returnableDelegations.Any(x => x == args.Delegation && x.Slot == args.Slot))
            {
                throw new ValidationException();
            }
        }

        protected override List<ReturnToWorkResponsibilityDocumentCommand> CreateBlanks(TDocument document,
            Profile profile, DocumentCommandDelegation delegation = null)
        {
            // Builds one blank command per returnable delegation, each taking its slot from that
            // delegation. For example, two signed root delegations produce two commands.
            return GetReturnableDelegations(document, profile)
                .Select(x => new ReturnToWorkResponsibilityDocumentCommand
                {
                    Document = document,
                    Profile = profile,
                    CommandDelegation = delegation,

                    Slot = x.Slot,
                    Delegation = x,
                })
                .ToList();
        }

        /// <summary>
        /// Collects signed delegations handed out by the profile's appointment in each started
        /// implementation slot. For a slot the appointment owns, these are the signed root
        /// delegations. Otherwise, they are the signed children of the first started delegation
        /// that the appointment signed. A slot that matches neither case adds nothing.
        /// </summary>
        private IEnumerable<ImplementationDelegation> GetReturnableDelegations(TDocument document, Profile profile)
        {
            var implementor = profile.Appointment;

            var delegations = new List<ImplementationDelegation>();

            foreach (var startedSlot in document.StartedImplementation())
            {
                if (startedSlot.Owner == implementor)
                {
                    startedSlot.GetRootDelegations().Where(x => x.Signature != null).ForEach(x => delegations.Add(x));

                    // Skips the signer search for owned slots, so an owner's slot is never scanned
                    // a second time as a delegate.
                    continue;
                }

                // Only the first started delegation signed by this appointment is used. Any later
                // delegation signed by the same appointment in this slot is ignored.
                var delegation = startedSlot.StartedDelegations().FirstOrDefault(x => x.Signer == implementor);

                if (delegation != null)
                {
                    delegation.GetChildrenDelegations().Where(x => x.Signature != null)
                        .ForEach(x => delegations.Add(x));
                }
            }

            return delegations;
        }
    }

    public sealed class RevertAcceptDocumentAction: RevertAcceptDocumentAction<Document>
    {
    }

    public abstract class RevertAcceptDocumentAction<TDocument>
        : RevertDocumentAction<RevertAcceptDocumentCommand, TDocument>
        where TDocument : Document
    {
        protected override void Execute(RevertAcceptDocumentCommand args, TDocument document)
        {
            var slot = args.Slot;

            slot.Signature = null;
            // Removing the signature and marking the slot Revised puts the approval back in play.
            slot.ApprovementState = ApprovementState.Revised;

            // Moves the document back to Signing, including from Completed, because approval is
            // again incomplete.
            document.State = DocumentState.Signing;

            // Resets every following slot, so approvals given after this one must be redone.
            slot.GetNextSlots().ForEach(x => x.Reset());
        }

        protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
        {
            if (!context.HasPermission(ProfilePermission.SignerSigning)) return false;

            if (!document.State.In(DocumentState.Signing, DocumentState.Completed)) return false;

            return GetSlots(document, profile).Any();
        }

        protected override void Validate(RevertAcceptDocumentCommand args, TDocument document)
        {
            if (args.Slot == null) throw new ValidationException();

            if (!GetSlots(document, args.Profile).Contains(args.Slot)) throw new ValidationException();
        }

        protected override void FillBlank(RevertAcceptDocumentCommand command, TDocument document)
        {
            // Takes the first eligible slot. If there is none, Slot stays null and Validate
            // rejects the command.
            command.Slot = GetSlots(document, command.Profile).FirstOrDefault();
        }

        private IEnumerable<ApprovementSlot> GetSlots(TDocument document, Profile profile)
        {
            // A slot qualifies when this appointment is its approver and it is Approved. It must
            // also either have the purpose "Ratification" or have no signed following slot. For
            // example, an Approved slot whose next slot is signed can be reverted only if its
            // purpose is Ratification.
            return document.Approvement.Where(x => x.GetApprover() == profile.Appointment)
                .Where(x => x.ApprovementState == ApprovementState.Approved)
                .Where(x => x.Purpose == "Ratification" ||
                            x.GetNextSlots().All(s => !s.IsSigned()));
        }
    }

    public sealed class RevertEditDocumentAction : RevertEditDocumentAction<Document>
    {
    }

    public abstract class RevertEditDocumentAction<[JetBrains.Annotations.NotNull] TDocument>
        : RevertDocumentAction<RevertEditDocumentCommand, TDocument>
        where TDocument : Document
    {
        protected override void Execute(RevertEditDocumentCommand args, TDocument document)
        {
            // Collects the profile's pending EditDocumentCommand drafts. The same list is used
            // both to detach them from the document and to delete them from storage.
            var editCommandsToRevert = document.GetCommandDrafts<EditDocumentCommand>(args.Profile);

            document.CommandDrafts.RemoveRange(editCommandsToRevert);

            // Deletes each draft from storage after it has been removed from the document's
            // collection.
            editCommandsToRevert.ForEach(Demands.Core.Data.API.CommandDraftStorage.Delete);
        }

        protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
        {
            if (!context.HasPermission(ProfilePermission.DocumentEdit)) return false;

            // Edits on a completed document cannot be reverted. Every other state passes this
            // check.
            if (document.State == DocumentState.Completed) return false;

            // The action is offered only when a draft exists whose profile has the same
            // appointment as the caller.
            return document.GetCommandDrafts<EditDocumentCommand>(profile)
                .Any(x => x.Profile.Appointment == profile.Appointment);
        }
    }

    public sealed class RevertRefuseToApproveDocumentAction
        : RevertRefuseToApproveDocumentAction<Document>
    {
    }

    public abstract class RevertRefuseToApproveDocumentAction<TDocument>
        : RevertDocumentAction<RevertRefuseToApproveDocumentCommand, TDocument>
        where TDocument : Document
    {
        protected override void Execute(RevertRefuseToApproveDocumentCommand args, TDocument document)
        {
            // Only the slot is reset. The document state and the following slots are unchanged,
            // because CanExecute already requires the document to be in Signing.
            args.Slot.Signature = null;
            args.Slot.ApprovementState = ApprovementState.Revised;
        }

        protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
        {
            if (!context.HasPermission(ProfilePermission.DocumentSigning)) return false;

            if (document.State != DocumentState.Signing) return false;

            return GetSlots(document, profile).Any();
        }

        protected override void Validate(RevertRefuseToApproveDocumentCommand args, TDocument document)
        {
            if (args.Slot == null) throw new ValidationException();

            if (!GetSlots(document, args.Profile).Contains(args.Slot)) throw new ValidationException();
        }

        protected override void FillBlank(RevertRefuseToApproveDocumentCommand command, TDocument document)
        {
            command.Slot = GetSlots(document, command.Profile).FirstOrDefault();
        }

        private IEnumerable<ApprovementSlot> GetSlots(TDocument document, Profile profile)
        {
            // Selects slots where this appointment is a member and the state is NotApproved, which
            // means a refusal that can be undone.
            return document.Approvement.Where(x => x.HasMember(profile.Appointment))
                .Where(x => x.ApprovementState == ApprovementState.NotApproved);
        }
    }

    public sealed class RevertRejectDocumentAction: RevertRejectDocumentAction<Document>
    {
    }

    public abstract class RevertRejectDocumentAction<TDocument> : RevertDocumentAction<RevertRejectDocumentCommand,
        TDocument>
        where TDocument : Document
    {
        protected override void Execute(RevertRejectDocumentCommand args, TDocument document)
        {
            var signature = args.Slot.Signature;

            // Revokes the signature's scratch list only when both the signature and the list
            // exist. Null at either level skips this step.
            signature?.ScratchList?.Revoke();

            args.Slot.Signature = null;
            args.Slot.ApprovementState = ApprovementState.Revised;

            // Moves the document from Rejected back to Signing once the rejecting slot is cleared.
            document.State = DocumentState.Signing;
        }

        protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
        {
            if (!context.HasPermission(ProfilePermission.DocumentReject)) return false;

            if (document.State != DocumentState.Rejected) return false;

            // A corrected document cannot have its rejection reverted.
            if (document.IsCorrected()) return false;

            return GetSlots(document, profile).Any();
        }

        protected override void Validate(RevertRejectDocumentCommand args, TDocument document)
        {
            if (args.Slot == null) throw new ValidationException();

            if (!GetSlots(document, args.Profile).Contains(args.Slot)) throw new ValidationException();
        }

        protected override void FillBlank(RevertRejectDocumentCommand command, TDocument document)
        {
            command.Slot = GetSlots(document, command.Profile).FirstOrDefault();
        }

        private IEnumerable<ApprovementSlot> GetSlots(TDocument document, Profile profile)
        {
            // Only Rejected slots that include this appointment as a member can be reverted.
            return document.Approvement.Where(x => x.HasMember(profile.Appointment))
                .Where(x => x.ApprovementState == ApprovementState.Rejected);
        }
    }

    public sealed class RevokeAcquaintanceDocumentAction
        : RevokeAcquaintanceDocumentAction<Document>
    {
    }

    public abstract class RevokeAcquaintanceDocumentAction<TDocument>
        : DocumentAction<RevokeAcquaintanceDocumentCommand, TDocument>, IRevokeAcquaintanceDocumentAction
        where TDocument : Document
    {
        protected override void Execute(RevokeAcquaintanceDocumentCommand args, TDocument document)
        {
            // The list is computed once, so the slots removed and the slots recorded on the
            // command are the same instances.
            var slotsToRevoke = GetSlotsToRevoke(args, document);

            args.Document.Acquaintance.RemoveRange(slotsToRevoke);

            // Stores the removed slots on the command for later use.
            args.RevokedSlots = slotsToRevoke;
        }

        protected override void Validate(RevokeAcquaintanceDocumentCommand args, TDocument document)
        {
            // Fails when the command names no appointment that owns a revokable slot, including
            // when the appointment list is empty.
            if (GetSlotsToRevoke(args, document).IsEmpty()) throw new ValidationException();
        }

        private List<AcquaintanceSlot> GetSlotsToRevoke(RevokeAcquaintanceDocumentCommand args, TDocument document)
        {
            var revokableSlots = GetRevokableSlots(document, args.Profile);
            
            // Iterates over the slots rather than the requested appointments, so a duplicated
            // appointment in the request does not duplicate a slot.
            return revokableSlots.Where(x => args.AcquaintanceAppointments.Contains(x.Owner)).ToList();
        }

        /// <summary>
        /// By default, the revokable slots are the started acquaintance slots sent by this
        /// appointment. Subclasses can override this to narrow or widen the set.
        /// </summary>
        public virtual IEnumerable<AcquaintanceSlot> GetRevokableSlots(TDocument document, Profile profile)
        {
            return document.StartedAcquaintance().Where(x => x.Sender == profile.Appointment);
        }

        IEnumerable<AcquaintanceSlot> IRevokeAcquaintanceDocumentAction.GetRevokableSlots(Document document, Profile profile)
        {
            // The non-generic interface call is passed to the typed method through a cast, which
            // throws InvalidCastException if the document is not a TDocument.
            return GetRevokableSlots((TDocument) document, profile);
        }
    }

    public sealed class RevokeDocumentAction : RevokeDocumentAction<Document>
    {
    }

    public abstract class RevokeDocumentAction<TDocument> : DocumentAction<RevokeDocumentCommand, TDocument>
        where TDocument : Document
    {
        protected override void Execute(RevokeDocumentCommand args, TDocument document)
        {
            // Sets the state to Revoked no matter what the current state is. No check is
            // overridden here.
            document.State = DocumentState.Revoked;
        }
    }

    /// <summary>
    /// Fixes the implementation-slot revoke action to the base Document type.
    /// </summary>
    public sealed class RevokeImplementationSlotDocumentAction : RevokeImplementationSlotDocumentAction<Document>
    {
    }
}

/*
 * Records an approver's approval of a document in agreement. GetSlots picks the started
 * approvement slots whose approver is the very appointment instance of the profile. CanExecute,
 * FillBlank and Validate all use it. FillBlank preselects the first such slot. Validate also
 * requires the signature data when the slot needs a digital signature. Execute marks the slot
 * approved, attaches a signature built from the profile and comment, and attaches and publishes a
 * scratch list if one is found.
 */
using System;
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
    public sealed class AcceptDocumentAction : AcceptDocumentAction<Document>
    {
    }

    public abstract class AcceptDocumentAction<TDocument> 
        : DocumentAction<AcceptDocumentCommand, TDocument> where TDocument : Document
    {
        protected override void Execute(AcceptDocumentCommand args, TDocument document)
        {
            var slot = args.Slot;
            slot.ApprovementState = ApprovementState.Approved;

            // The digital part is added only for slots that require it; otherwise the signature
            // carries just the profile and comment.
            var signature = args.Profile.GetSignature(args.Comment);
            if (slot.DigitalSignatureRequired)
            {
                signature.Digital = new DigitalSignature
                {
                    Value = args.DigitalSignature,
                    SerialNumber = args.DigitalSerialNumber,
                    SignedFileId = args.DigitallySignedFileId.Value,
                    SignatureType = DigitalSignatureType.Digital
                };
                signature.Procuration = args.Procuration;
            }

            slot.Signature = signature;

            var scratchList = GetScratchList(args);
            if (scratchList != null)
            {
                // args.Slot is the same slot whose Signature was just assigned, so the scratch
                // list lands on the new signature.
                args.Slot.Signature.ScratchList = scratchList;
                // Publishing happens only when a scratch list is found; with none, the approval
                // stands without one.
                scratchList.Publish();
            }
        }

        protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
        {
            // Approver permission and the Agreement state are both required before any slot
            // lookup.
            if (!context.Permissions.Contains(ProfilePermission.HasApproverPermissions))
                return false;

            if (document.State != DocumentState.Agreement)
                return false;

            return GetSlots(document, profile).Any();
        }

        protected override void Validate(AcceptDocumentCommand args, TDocument document)
        {
            if (args.Slot == null)
                throw new ValidationException();

            var slots = GetSlots(document, args.Profile);
            if (!slots.Contains(args.Slot))
                throw new ValidationException();

            // The three fields are checked only for digital slots; plain slots accept a command
            // without them.
            if (args.Slot.DigitalSignatureRequired)
            {
                if (args.DigitalSignature.IsNullOrEmpty())
                    throw new ValidationException();
                if (args.DigitalSerialNumber.IsNullOrWhiteSpace())
                    throw new ValidationException();
                if (!args.DigitallySignedFileId.HasValue)
                    throw new ValidationException();
            }
        }

        protected override void FillBlank(AcceptDocumentCommand command, TDocument document)
        {
            command.Slot = GetSlots(document, command.Profile).FirstOrDefault();
        }
        
        protected virtual IEnumerable<ApprovementSlot> GetSlots(TDocument document, Profile profile)
        {
            return document.StartedApprovement()
                .Where(x => ReferenceEquals(x.GetApprover(), profile.Appointment));
        }

        /// <summary>
        /// The command's own scratch list wins. Otherwise, for a delegated command, the list comes
        /// from the empowerment slot whose Id equals the delegation's EmpowermentSlotId;
        /// SingleOrDefault throws if two slots share that id. Otherwise the result is null.
        /// </summary>
        private ScratchList GetScratchList(AcceptDocumentCommand args)
        {
            var scratchList = args.ScratchList;
            if (scratchList != null)
            {
                return scratchList;
            }
            
            if (args.CommandDelegation != null)
            {
                return args.Document.Empowerment
                    .SingleOrDefault(x => x.Id == args.CommandDelegation.EmpowermentSlotId)
                    ?.ScratchList;
            }
            
            return null;
        }
    }
}

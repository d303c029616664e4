/*
 * Puts a completed implementation slot back to work after it failed verification.
 * GetReturnableSlots picks the candidates; CreateBlanks makes one command per candidate, and
 * Validate requires the command's slot to be among them. Execute reopens the document if it had
 * reached Completed or Control, resets the slot and every slot after it, and sets the slot and all
 * its delegations to Working. It also puts the slot's verification slot, if there is one, back
 * into Verifying.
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

namespace Demands.Services.Actions.Documents
{
    public sealed class ReturnToWorkDocumentAction : ReturnToWorkDocumentAction<Document> { }

    public abstract class ReturnToWorkDocumentAction<TDocument> : DocumentAction<ReturnToWorkDocumentCommand, TDocument>
        where TDocument : Document
    {
        protected override void Execute(ReturnToWorkDocumentCommand args, TDocument document)
        {
            var slot = args.Slot;

            // Returning any slot pulls a Completed or Control document back into WorkingOut;
            // documents in other states keep their state.
            if (document.State.In(DocumentState.Completed, DocumentState.Control))
                document.State = DocumentState.WorkingOut;

            slot.Reset(true);
            slot.ImplementationState = ImplementationState.Working;
            // The slot's own delegations are switched to Working as well, so work restarts at
            // every level under the slot.
            slot.Delegations.ForEach(x => x.ImplementationState = ImplementationState.Working);

            var verificationSlot = slot.GetVerificationSlot();
            if(verificationSlot != null)
                verificationSlot.VerificationState = VerificationState.Verifying;

            // The slots that follow are reset with the same true argument as the returned slot
            // itself.
            slot.GetAllNextSlots().ForEach(x => x.Reset(true));
        }

        protected override List<ReturnToWorkDocumentCommand> CreateBlanks(TDocument document, Profile profile, DocumentCommandDelegation delegation = null)
        {
            return this.GetReturnableSlots(document).Select
            (
                x => new ReturnToWorkDocumentCommand
                {
                    Document = document,
                    Profile = profile,
                    CommandDelegation = delegation,
                    Slot = x
                }
            ).ToList();
        }

        protected override void Validate(ReturnToWorkDocumentCommand args, TDocument document)
        {
            if (args.Slot == null)
                throw new ValidationException();

            // The returnable set is recomputed from args.Document at validation time, so a slot
            // whose verification state changed after its blank was made is refused.
            if (!this.GetReturnableSlots(args.Document).Contains(args.Slot))
                throw new ValidationException();
        }

        /// <summary>
        /// Returns completed slots that failed verification, either as a whole or through a
        /// verification slot held by the slot's own owner (each verification slot is one verifier's).
        /// </summary>
        protected virtual IEnumerable<ImplementationSlot> GetReturnableSlots(Document document)
        {
            // A slot qualifies only if it is Completed and at least one of its FailVerified
            // verification entries points back to it through ImplementationSlot. For example, a
            // completed slot with one passed entry and one FailVerified entry referring to it is
            // returnable, while a slot whose entries have all passed is not.
            var implementationSlots = document.Implementation.Where(x => x.ImplementationState == ImplementationState.Completed && x.Verification.Any(v => v.VerificationState == VerificationState.FailVerified))
                                                       .Where(x => x.Verification.Where(v => v.VerificationState == VerificationState.FailVerified).Select(v => v.ImplementationSlot)
                                                                  .Concat(x.Verification.Where(v => v.Owner == x.Owner && v.VerificationState == VerificationState.FailVerified).Select(v => v.ImplementationSlot))
                                                                  .Contains(x));
            return implementationSlots;
        }
    }
}

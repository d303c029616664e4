/*
 * Lets a profile roll a started implementation slot back to not started, but only when the
 * profile's appointment is among the members of that slot's verification slot. GetRevokableSlots
 * is the one filter behind every check. CanExecute offers the action when it yields any slot, and
 * CreateBlanks builds one command per yielded slot. Validate rejects a command whose slot is null
 * or not yielded for the command's own profile, before Execute resets the state.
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

namespace Demands.Services.Actions.Documents
{
    public abstract class RevokeImplementationSlotDocumentAction<TDocument> : DocumentAction<RevokeImplementationSlotDocumentCommand, TDocument>
        where TDocument : Document
    {
        protected override void Execute(RevokeImplementationSlotDocumentCommand args, TDocument document)
        {
            var slot = args.Slot;
            slot.ImplementationState = ImplementationState.NotStarted;
        }

        protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
        {
            return GetRevokableSlots(document, profile).Any();
        }

        protected override void Validate(RevokeImplementationSlotDocumentCommand args, TDocument document)
        {
            if (args.Slot is null)
            {
                throw new ValidationException();
            }

            // The set is rebuilt here, so a command built earlier is rejected if its slot has
            // since left the Started state or the profile is no longer a verifier.
            if (!GetRevokableSlots(document, args.Profile).Contains(args.Slot))
            {
                throw new ValidationException();
            }
        }

        protected override List<RevokeImplementationSlotDocumentCommand> CreateBlanks(TDocument document, Profile profile, DocumentCommandDelegation? delegation = null)
        {
            return GetRevokableSlots(document, profile)
                .Select(x => new RevokeImplementationSlotDocumentCommand
                {
                    Document = document,
                    Profile = profile,
                    CommandDelegation = delegation,
                    Slot = x
                })
                .ToList();
        }

        protected virtual IEnumerable<ImplementationSlot> GetRevokableSlots(TDocument document, Profile profile)
        {
            // Only Started slots qualify, so a slot already reset to NotStarted cannot be revoked
            // twice.
            return document.Implementation
                .Where(x => x.ImplementationState == ImplementationState.Started)
                .Where(x =>
                {
                    var verificationSlot = x.GetVerificationSlot();
                    // Slots without a verification slot are excluded, so nobody can revoke a
                    // started slot that has no verifier.
                    if (verificationSlot is null)
                    {
                        return false;
                    }

                    var members = verificationSlot.GetMembers();

                    return members.Contains(profile.Appointment);
                });
        }
    }
}

/*
 * Lets a verifier of a started or pending verification hand their slot to a subordinate of the
 * slot owner, or withdraw that hand-off when Responsible is null. CreateBlanks makes one command
 * per such slot, and FillBlank prefills it from the caller's delegations in that slot. Validate
 * checks the slot, the subordination and the caller's right to grant. Execute then either updates
 * the comment of a matching delegation, or removes the caller's outdated delegations with their
 * whole chains and adds the new one.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents
{
    public abstract class DelegateVerificationDocumentAction<TDocument> : DocumentAction<DelegateVerificationDocumentCommand,
        TDocument>
        where TDocument : Document
    {
        protected override void Execute(DelegateVerificationDocumentCommand args, TDocument document)
        {
            var delegation = new VerificationDelegation
            {
                Comment = args.Comment,
                Date = SystemTime.Now,
                StartDate = SystemTime.Now,
                Signer = args.Responsible,
                Granter = args.Profile.Appointment,
                Slot = args.Slot,
                GranterDelegation = args.GranterDelegation
            };

            // A delegation this caller already granted to the same responsible is reused: only its
            // comment changes, and nothing is removed or added.
            var existing = args.Slot.GetDelegations(args.Responsible)
                .SingleWhenOnly(x => x.Granter == args.Profile.Appointment);
            if (existing != null)
            {
                existing.Comment = delegation.Comment;
                return;
            }

            args.Slot.Delegations.RemoveRange(GetDelegationsToRemove(args));
            // With no responsible the call only revokes: the removal above stands and nothing is
            // added.
            if (args.Responsible != null)
            {
                args.NewDelegation = delegation;
                args.Slot.Delegations.Add(delegation);
            }
        }

        /// <summary>
        /// The slot owner replaces their own direct delegations, while anyone else replaces those
        /// made under their GranterDelegation. Delegations to any appointment of the new
        /// responsible's employee are kept. For example, if owner A delegated to B and B to C, A
        /// delegating to D removes A→B and, through the child lookup, B→C.
        /// </summary>
        private List<VerificationDelegation> GetDelegationsToRemove(DelegateVerificationDocumentCommand args)
        {
            // With no responsible this list is empty, so every candidate is removed.
            var signersAppointments = args.Responsible?.Employee.Appointments ?? new List<Appointment>();
            var candidates = args.Slot.Owner == args.Profile.Appointment
                ? args.Slot.Delegations.Where(x => x.Granter == args.Slot.Owner).ToList()
                : args.Slot.Delegations.Where(x => x.GranterDelegation == args.GranterDelegation).ToList();
            var delegations = candidates
                .Where(x => !signersAppointments.Contains(x.Signer))
                .ToList();
            // Union adds the descendants without duplicates, so no sub-chain outlives its removed
            // root.
            delegations = delegations
                .Union(delegations.SelectMany(x => x.GetAllChildrenDelegations()))
                .ToList();
            return delegations;
        }

        /// <summary>
        /// Offered to the verifiers of a started or pending verification.
        /// </summary>
        protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
        {
            return IsVerifier(document, profile);
        }

        private bool IsVerifier(TDocument document, Profile profile)
        {
            return document.StartedOrPendingVerification()
                .Any(x => x.GetVerifiers().Contains(profile.Appointment));
        }

        protected override void Validate(DelegateVerificationDocumentCommand args, TDocument document)
        {
            if (args.Slot == null)
            {
                throw new ValidationException();
            }

            // The responsible must be subordinate to the slot owner, not to the caller.
            if (args.Responsible != null && !args.Slot.Owner.IsSupervisorOf(args.Responsible))
            {
                throw new ValidationException("Делегировать можно только подчиненным");
            }

            // Without a GranterDelegation only the slot owner may grant; anyone else must act
            // through a delegation made to them in this slot, which is checked below.
            if (args.GranterDelegation == null && args.Slot.Owner != args.Profile.Appointment)
            {
                throw new ValidationException();
            }

            if (args.Responsible == args.Profile.Appointment)
            {
                throw new ValidationException();
            }

            if (args.GranterDelegation != null && !args.Slot.GetDelegations(args.Profile.Appointment).Contains(args.GranterDelegation))
            {
                throw new ValidationException();
            }

            // More than one delegation from the caller to this responsible would leave the lookup
            // in Execute ambiguous.
            if (args.Slot.GetDelegations(args.Responsible).Count(x => x.Granter == args.Profile.Appointment) > 1)
            {
                throw new ValidationException();
            }
        }

        protected override List<DelegateVerificationDocumentCommand> CreateBlanks(TDocument document, Profile profile, DocumentCommandDelegation delegation = null)
        {
            return document.StartedOrPendingVerification()
                .Select(slot =>
                {
                    var command = new DelegateVerificationDocumentCommand
                    {
                        Document = document,
                        Profile = profile,
                        CommandDelegation = delegation
                    };
                    FillBlank(command, slot, profile);
                    return command;
                })
                .ToList();
        }

        /// <summary>
        /// Responsible and Comment come from the first delegation the caller granted in this slot,
        /// and GranterDelegation from the first one made to the caller; each stays null when there
        /// is no such delegation.
        /// </summary>
        public void FillBlank(DelegateVerificationDocumentCommand command, VerificationSlot slot, Profile profile)
        {
            var delegation = slot.Delegations.FirstOrDefault(x => x.Granter == profile.Appointment);
            command.Slot = slot;
            command.Responsible = delegation?.Signer;
            command.GranterDelegation = slot.Delegations.FirstOrDefault(x => x.Signer == profile.Appointment);
            command.Comment = delegation?.Comment;
        }
    }
}

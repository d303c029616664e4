/*
 * Lets a member of an org unit or org group take on themselves a delegation given to that unit or
 * group. GetGranterDelegations finds the undelegated unit and group delegations the profile may
 * pick up. CanExecute, CreateBlanks (one command per such delegation) and Validate all rely on it.
 * Execute adds a new started delegation to the picked delegation's slot, signed by the profile's
 * appointment and chained to the picked one through GranterDelegation. It is returned in
 * NewDelegation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Common;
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
    public abstract class SetOneselfResponsibleDocumentAction<TDocument> : DocumentAction<SetOneselfResponsibleDocumentCommand, TDocument>
        where TDocument : Document
    {
        /// <summary>
        /// Used only to resolve an org group's composition when matching the profile against group
        /// delegations.
        /// </summary>
        private IOrgGroupService orgGroupService;

        protected SetOneselfResponsibleDocumentAction(IOrgGroupService orgGroupService)
        {
            this.orgGroupService = orgGroupService;
        }

        protected override void Execute(SetOneselfResponsibleDocumentCommand args, TDocument document)
        {
            var slot = args.Slot;
            var delegation = CreateDelegation(args);
            // Adding to the slot is what makes the profile a responsible on it; without this the
            // delegation would exist only in the command.
            slot.Delegations.Add(delegation);

            args.NewDelegation = delegation;
        }

        protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
        {
            if (!context.Permissions.Contains(ProfilePermission.CanSetOneselfImplementationResponsible))
                return false;

            // Narrower than the controller action: only the approval and concerts states allow
            // taking a delegation on oneself.
            if (!document.State.In(DocumentState.Approvement, DocumentState.Concerts))
                return false;

            return GetGranterDelegations(document, profile).Any();
        }

        protected override void Validate(SetOneselfResponsibleDocumentCommand args, TDocument document)
        {
            if (args.Slot == null)
                throw new ValidationException();

            if (args.GranterDelegation == null)
                throw new ValidationException();

            // Both the delegation and the slot must match one candidate pair, so a command cannot
            // attach a valid delegation to some other slot.
            var isCorrect = GetGranterDelegations(document, args.Profile)
                .Any(x => x == args.GranterDelegation && x.Slot == args.Slot);

            if (!isCorrect)
                throw new ValidationException();
        }

        protected override List<SetOneselfResponsibleDocumentCommand> CreateBlanks(TDocument document, Profile profile,
            DocumentCommandDelegation delegation = null)
        {
            return GetGranterDelegations(document, profile)
                .Select(x => new SetOneselfResponsibleDocumentCommand
                {
                    Document = document,
                    Profile = profile,
                    CommandDelegation = delegation,
                    Slot = x.Slot,
                    GranterDelegation = x
                })
                .ToList();
        }

        private IEnumerable<ImplementationDelegation> GetGranterDelegations(TDocument document, Profile profile)
        {
            // Example: with a delegation signed by unit A and a profile working in A's sub-unit B,
            // A is among B's ancestors, so the profile may take it.
            var orgUnits = profile.Appointment.OperationOrgUnit.GetOrgUnitAndAncestors();

            // A delegation that already has child delegations has been passed on, and is skipped.
            // So is one whose slot already has this appointment as a member.
            var byOrgUnit = document.PendingAndStartedImplementation()
                .SelectMany(x => x.GetEndResponsiblesDelegations(true))
                .Where(x => x.IsAssignedToOrgUnit())
                .Where(x => x.GetChildrenDelegations().IsEmpty())
                .Where(x => !x.Slot.HasMember(profile.Appointment))
                .Where(x => orgUnits.Contains(x.SignerOrgUnit));

            // With group delegation disabled for the document type, only unit delegations are
            // offered and the group service is not called.
            if (document.Type.DisableImplementationDelegationToOrgGroups)
                return byOrgUnit;

            var byOrgGroup = document.PendingAndStartedImplementation()
                .SelectMany(x => x.GetEndResponsiblesDelegations(false))
                .Where(x => x.IsAssignedToOrgGroup())
                .Where(x => x.GetChildrenDelegations().IsEmpty())
                .Where(x => !x.Slot.HasMember(profile.Appointment))
                .Where(x => orgGroupService.GetComposition(x.SignerOrgGroup).Appointments.Select(a => a.Id).Contains(profile.Appointment.Id));

            // Union also removes a delegation found by both queries.
            return byOrgUnit.Union(byOrgGroup);
        }
        
        private ImplementationDelegation CreateDelegation(SetOneselfResponsibleDocumentCommand args)
        {
            var delegation = new ImplementationDelegation
            {
                Date = SystemTime.Now,
                Granter = args.GranterDelegation?.Signer ?? args.Profile.Appointment,
            };
            delegation.Comment = args.Comment;
            delegation.StartDate = SystemTime.Now;
            delegation.Deadline = args.Deadline;

            delegation.Signer = args.Profile.Appointment;

            delegation.GranterDelegation = args.GranterDelegation;
            // The right to implement is inherited from the picked delegation, defaulting to true
            // when there is none.
            delegation.AllowImplement = args.GranterDelegation?.AllowImplement ?? true;

            delegation.Slot = args.Slot;
            delegation.Reason = ImplementationDelegationReason.OneselfResponsible;
            // Unlike delegations handed out by a granter, this one starts at once: the profile
            // takes it on itself, so nobody else has to accept it.
            delegation.ImplementationState = ImplementationState.Started;
            
            return delegation;
        }
    }

    /// <summary>
    /// Concrete action for documents of any type; the only dependency is the group service passed
    /// to the base.
    /// </summary>
    public sealed class SetOneselfResponsibleDocumentAction : SetOneselfResponsibleDocumentAction<Document>
    {
        public SetOneselfResponsibleDocumentAction(IOrgGroupService orgGroupService) : base(orgGroupService)
        {
        }
    }
}

/*
 * Hands an open approval slot up to a supervisor by adding an escalation delegation to it.
 * CanExecute needs the permission, a Working document, a boss one org level up and an eligible
 * slot. FillBlank proposes the first eligible slot, and Validate checks the slot against GetSlots
 * and the signer against GetPotentialEscalationSigners. Execute then appends the delegation; since
 * GetSlots also returns slots escalated to the current appointment, an escalation can be passed
 * further up the chain.
 */
using System;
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

namespace Demands.Services.Actions.Documents;

public abstract class EscalateSignDocumentAction<TDocument> :
    DocumentAction<EscalateSignDocumentCommand, TDocument>, IEscalateSignDocumentAction
    where TDocument : Document
{
    protected override void Execute(EscalateSignDocumentCommand args, TDocument document)
    {
        // The granter is the acting profile's appointment and the chosen signer gets approval
        // rights through AllowApprove; the same object is added to the slot and returned to the
        // caller through args.NewDelegation.
        var newDelegation = new ApprovementDelegation
        {
            Comment = args.Comment,
            Date = SystemTime.Now,
            StartDate = SystemTime.Now,
            Reason = ApprovementDelegationReason.EscalateApprovement,
            Signer = args.Signer,
            Granter = args.Profile.Appointment,
            AllowApprove = true,
            Slot = args.Slot
        };
        args.Slot.Delegations.Add(newDelegation);
        args.NewDelegation = newDelegation;
    }

    protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
    {
        if (!context.Permissions.Contains(ProfilePermission.EscalateApproving))
        {
            return false;
        }
        if (document.State != DocumentState.Working)
        {
            return false;
        }
        // A missing higher org unit and one without a boss both end here, because the ?. turns a
        // missing HiLevelOrgUnit into null.
        if (profile.Appointment.OrgUnit.HiLevelOrgUnit?.BossAppointment == null)
        {
            return false;
        }
        return GetSlots(document, profile).Any();
    }

    protected override void Validate(EscalateSignDocumentCommand args, TDocument document)
    {
        if (args.Slot == null)
        {
            throw new ValidationException();
        }
        if (!GetSlots(document, args.Profile).Contains(args.Slot))
        {
            throw new ValidationException();
        }
        if (!GetPotentialEscalationSigners(args.Slot, args.Profile).Contains(args.Signer))
        {
            throw new ValidationException();
        }
    }

    protected override void FillBlank(EscalateSignDocumentCommand command, TDocument document)
    {
        command.Slot = GetSlots(document, command.Profile).FirstOrDefault();
    }

    protected virtual IEnumerable<ApprovementSlot> GetSlots(TDocument document, Profile profile)
    {
        // When the document type disables receiver escalation, slots with Purpose
        // "ReceiverApproving" are left out of both sets below.
        var startedApprovement = (!document.Type.DisableReceiverApprovementEscalation)
            ? document.StartedApprovement()
            : document.StartedApprovement().Where(x => x.Purpose != "ReceiverApproving")
                .ToList();
        
        var notDelegatedSlots = startedApprovement
            .Where(x => !x.Delegations.Any())
            .Where(x => x.Owner == profile.Appointment);

        // Example: A owns a slot and escalates to B. The slot now has delegations, so it leaves
        // A's first set, and its last delegation is an escalation signed by B, so it enters B's
        // second set.
        var nonSignedDelegatedSlotsWithEscalation = startedApprovement
            .Where(x => x.Delegations.Any())
            .Select(x => x.GetLastDelegation())
            .Where(x => x.Reason == ApprovementDelegationReason.EscalateApprovement)
            .Where(x => x.Signer == profile.Appointment)
            .Select(x => x.Slot);

        return notDelegatedSlots.Union(nonSignedDelegatedSlotsWithEscalation);
    }

    public List<Appointment> GetPotentialEscalationSigners(ApprovementSlot slot, Profile granterProfile)
    {
        var supervisors = granterProfile.Appointment.GetSupervisors();
        var signers = slot.GetMembers();
        // Supervisors already among the slot's members are excluded; supervisors [S1, S2] and
        // members [A, S1] give [S2].
        return supervisors.Where(x => !signers.Contains(x)).ToList();
    }
}

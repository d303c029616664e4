/*
 * Pushes a notification to members of org units that SetResponsiblesDocumentAction newly made
 * responsible. Receivers are collected from the signer org-unit scope of each new unit-assigned
 * delegation, only while the slot is active. The push goes through external services too, and
 * urgency follows the receiver's deadline and pre-deadline on this slot.
 */
using System.Linq;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Actions.Documents;
using Demands.Services.Extensions;

namespace Demands.Services.Triggers.Documents.Push;

public class SetResponsiblesDocumentAssignedOrgUnitPushTrigger : DocumentPushTrigger<SetResponsiblesDocumentCommand>
{
    protected override string NotificationTitle => "Ваше подразделение назначили ответственным";

    protected override bool NotifyViaExternalServices => true;

    /// <summary>
    /// A receiver gets an urgent push when either the deadline or the pre-deadline on this slot has
    /// expired for their appointment.
    /// </summary>
    protected override bool GetNotificationIsUrgent(SetResponsiblesDocumentCommand args, Profile receiver)
    {
        var document = args.Document;

        return document.IsDeadlineExpired(args.Slot, receiver.Appointment)
            || document.IsPredeadlineExpired(args.Slot, receiver.Appointment);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<SetResponsiblesDocumentAction>();
    }

    /// <summary>
    /// GetNotificationText is not overridden here, so the text comes from the base class, unlike
    /// the org-group variant, which uses the document title.
    /// </summary>
    protected override List<Profile> GetReceiversProfiles(SetResponsiblesDocumentCommand args)
    {
        var receivers = new List<Profile>();
        // Inactive slots return the empty list early, so no receivers are produced.
        if (args.Slot.ImplementationState != ImplementationState.Active)
        {
            return receivers;
        }

        // Filters to unit-assigned delegations only; each delegation's unit scope is appended
        // without removing duplicates.
        foreach (var newImplementationDelegation in
                 args.NewDelegations.Where(x => x.IsAssignedToOrgUnit()))
        {
            var receiversProfiles = DocumentMembership.GetImplementationDelegationSignerOrgUnitScope(newImplementationDelegation);
            receivers.AddRange(receiversProfiles);
        }

        return receivers;
    }
}

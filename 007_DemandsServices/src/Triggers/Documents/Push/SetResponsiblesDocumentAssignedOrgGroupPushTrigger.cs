/*
 * Pushes a notification to members of org groups that SetResponsiblesDocumentAction newly made
 * responsible. Receivers come from the signer org-group scope of each new group-assigned
 * delegation, and only while the slot is active. The push carries the document title as text, is
 * also sent through external services, and is marked urgent per receiver when a deadline has
 * passed.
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

public class SetResponsiblesDocumentAssignedOrgGroupPushTrigger : DocumentPushTrigger<SetResponsiblesDocumentCommand>
{
    protected override string NotificationTitle => "Вашу группу назначили ответственной";

    protected override bool NotifyViaExternalServices => true;

    /// <summary>
    /// Urgency is decided per receiver: a deadline or pre-deadline already expired on this slot for
    /// the receiver's appointment marks the push urgent.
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
    /// The text is just the document title; the title line comes from NotificationTitle above.
    /// </summary>
    protected override string GetNotificationText(SetResponsiblesDocumentCommand args, Profile receiver)
    {
        return args.Document.Title;
    }

    protected override List<Profile> GetReceiversProfiles(SetResponsiblesDocumentCommand args)
    {
        var receivers = new List<Profile>();
        // A slot not in the Active state yields an empty list, so no push is sent for inactive
        // implementation.
        if (args.Slot.ImplementationState != ImplementationState.Active)
        {
            return receivers;
        }

        // Only org-group delegations count here; org-unit and personal assignments go through the
        // two sibling triggers. Scopes are appended as-is, so a profile in two groups appears
        // twice.
        foreach (var newImplementationDelegation in
                 args.NewDelegations.Where(x => x.IsAssignedToOrgGroup()))
        {
            var receiversProfiles = DocumentMembership.GetImplementationDelegationSignerOrgGroupScope(newImplementationDelegation);
            receivers.AddRange(receiversProfiles);
        }

        return receivers;
    }
}

/*
 * Pushes a notification to people personally made responsible by SetResponsiblesDocumentAction.
 * For each new delegation assigned to an appointment, the signer scope becomes the receivers, but
 * only while the slot is active. The push is also sent through external services and is urgent
 * when the receiver's deadline or pre-deadline on the slot has passed.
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

public class SetResponsiblesDocumentAssignedPushTrigger : DocumentPushTrigger<SetResponsiblesDocumentCommand>
{
    protected override string NotificationTitle => "Вас назначили ответственным";

    protected override bool NotifyViaExternalServices => true;

    /// <summary>
    /// Checked per receiver against their own appointment, so in one batch some receivers can get
    /// an urgent push and others a normal one.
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

    protected override List<Profile> GetReceiversProfiles(SetResponsiblesDocumentCommand args)
    {
        var receivers = new List<Profile>();
        // A non-Active slot short-circuits to no receivers.
        if (args.Slot.ImplementationState != ImplementationState.Active)
        {
            return receivers;
        }
        
        // Only appointment-assigned delegations are handled here; group and unit delegations have
        // their own triggers. No deduplication is done across delegations.
        foreach (var newImplementationDelegation in
            args.NewDelegations.Where(x => x.IsAssignedToAppointment()))
        {
            var receiversProfiles = DocumentMembership.GetImplementationDelegationSignerScope(newImplementationDelegation);
            receivers.AddRange(receiversProfiles);
        }

        return receivers;
    }
}

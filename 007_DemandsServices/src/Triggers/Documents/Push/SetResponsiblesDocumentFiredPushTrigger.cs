/*
 * Notifies people whose personal responsibility SetResponsiblesDocumentAction removed, together
 * with everyone holding the acting profile's appointment. Unlike the assignment triggers, it has
 * no slot-state check.
 */
using System.Linq;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push;

public class SetResponsiblesDocumentFiredPushTrigger : DocumentPushTrigger<SetResponsiblesDocumentCommand>
{
    /// <summary>
    /// Self push is not excluded, which matters because the actor's own appointment is added to the
    /// receivers below.
    /// </summary>
    protected override bool ExceptSelfPush => false;

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<SetResponsiblesDocumentAction>();
    }

    protected override List<Profile> GetReceiversProfiles(SetResponsiblesDocumentCommand args)
    {
        var receivers = new List<Profile>();
        foreach (var removedImplementationDelegation in
            args.RemovedDelegations.Where(x => x.IsAssignedToAppointment()))
        {
            var receiversProfiles = DocumentMembership.GetImplementationDelegationSignerScope(removedImplementationDelegation);
            receivers.AddRange(receiversProfiles);
        }

        // Added even when nothing was removed; a profile that is both a removed signer and holds
        // the acting appointment ends up in the list twice.
        receivers.AddRange(DocumentMembership.GetProfilesWith(args.Profile.Appointment));
        return receivers;
    }
}

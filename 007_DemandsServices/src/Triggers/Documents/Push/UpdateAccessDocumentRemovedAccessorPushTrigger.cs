/*
 * Notifies the receivers of each access permission removed by UpdateAccessDocumentAction; no title
 * or external-service overrides are set, so both follow the base class.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push;

public class UpdateAccessDocumentRemovedAccessorPushTrigger : DocumentPushTrigger<UpdateAccessDocumentCommand>
{
    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<UpdateAccessDocumentAction>();
    }

    protected override List<Profile> GetReceiversProfiles(UpdateAccessDocumentCommand args)
    {
        var receivers = new List<Profile>();
        // Same collection as the added-accessor trigger, but over RemovedAccessPermissions.
        foreach (var accessPermission in args.RemovedAccessPermissions)
        {
            var receiversProfiles = DocumentMembership.GetAcessPermissionReceiverScope(accessPermission);
            receivers.AddRange(receiversProfiles);
        }

        return receivers;
    }
}

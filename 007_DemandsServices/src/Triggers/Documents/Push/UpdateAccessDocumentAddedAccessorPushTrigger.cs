/*
 * Pushes an access-granted notification, also through external services, to the receivers of each
 * access permission added by UpdateAccessDocumentAction.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push;

public class UpdateAccessDocumentAddedAccessorPushTrigger : DocumentPushTrigger<UpdateAccessDocumentCommand>
{
    protected override string NotificationTitle => "Вам открыли доступ к документу";

    protected override bool NotifyViaExternalServices => true;

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<UpdateAccessDocumentAction>();
    }

    protected override List<Profile> GetReceiversProfiles(UpdateAccessDocumentCommand args)
    {
        var receivers = new List<Profile>();
        // Each added permission contributes its receiver scope; overlapping scopes are not
        // deduplicated.
        foreach (var accessPermission in args.AddedAccessPermissions)
        {
            var receiversProfiles = DocumentMembership.GetAcessPermissionReceiverScope(accessPermission);
            receivers.AddRange(receiversProfiles);
        }

        return receivers;
    }
}

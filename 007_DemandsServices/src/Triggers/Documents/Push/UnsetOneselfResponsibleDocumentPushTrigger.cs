/*
 * When a user unsets themselves as responsible, notifies the org unit and org group behind the
 * granting delegation, self included.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push;

public class UnsetOneselfResponsibleDocumentPushTrigger : DocumentPushTrigger<UnsetOneselfResponsibleDocumentCommand>
{
    protected override bool ExceptSelfPush => false;

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<UnsetOneselfResponsibleDocumentAction>();
    }

    protected override List<Profile> GetReceiversProfiles(UnsetOneselfResponsibleDocumentCommand args)
    {
        var receivers = new List<Profile>();
        // The two checks are independent: a granter delegation with both a unit and a group
        // notifies both scopes, and one with neither yields an empty list.
        if (args.GranterDelegation.SignerOrgUnit is not null)
        {
            receivers.AddRange(
                DocumentMembership.GetImplementationDelegationSignerOrgUnitScope(args.GranterDelegation));
        }

        if (args.GranterDelegation.SignerOrgGroup is not null)
        {
            receivers.AddRange(
                DocumentMembership.GetImplementationDelegationSignerOrgGroupScope(args.GranterDelegation));
        }

        return receivers;
    }
}

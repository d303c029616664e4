/*
 * When a user takes responsibility themselves, notifies the signer side of the granting
 * delegation: its org unit scope, its org group scope, or both. ExceptSelfPush is set to false.
 */
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push;

public class SetOneselfResponsibleDocumentPushTrigger : DocumentPushTrigger<SetOneselfResponsibleDocumentCommand>
{
    protected override bool ExceptSelfPush => false;

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<SetOneselfResponsibleDocumentAction>();
    }

    protected override List<Profile> GetReceiversProfiles(SetOneselfResponsibleDocumentCommand args)
    {
        List<Profile> profiles = new List<Profile>();
        // The two checks are independent. With both set, both scopes are added and may repeat a
        // profile; with neither set, the list stays empty.
        if (args.GranterDelegation.SignerOrgUnit != null)
        {
            profiles.AddRange(DocumentMembership.GetImplementationDelegationSignerOrgUnitScope(args.GranterDelegation));
        }

        if (args.GranterDelegation.SignerOrgGroup != null)
        {
            profiles.AddRange(DocumentMembership.GetImplementationDelegationSignerOrgGroupScope(args.GranterDelegation));
        }

        return profiles;
    }
}

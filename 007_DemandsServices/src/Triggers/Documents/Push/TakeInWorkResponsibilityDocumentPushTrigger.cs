/*
 * Pushes to the signer scope of the delegation taken into work by
 * TakeInWorkResponsibilityDocumentAction, without excluding the acting profile.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push;

public class TakeInWorkResponsibilityDocumentPushTrigger : DocumentPushTrigger<TakeInWorkResponsibilityDocumentCommand>
{
    protected override bool ExceptSelfPush => false;

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<TakeInWorkResponsibilityDocumentAction>();
    }

    protected override List<Profile> GetReceiversProfiles(TakeInWorkResponsibilityDocumentCommand args)
    {
        // Only the single delegation from the command is used.
        return DocumentMembership.GetImplementationDelegationSignerScope(args.Delegation);
    }
}

/*
 * When a user unsets themselves as controller, pushes to the implementation control scope of the
 * command's seat, without excluding self.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push;

public class UnsetOneselfControllerDocumentPushTrigger : DocumentPushTrigger<UnsetOneselfControllerDocumentCommand>
{
    protected override bool ExceptSelfPush => false;

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<UnsetOneselfControllerDocumentAction>();
    }

    protected override List<Profile> GetReceiversProfiles(UnsetOneselfControllerDocumentCommand args)
    {
        // The seat, not a slot or delegation, determines the receivers.
        return DocumentMembership.GetImplementationControlScope(args.Seat);
    }
}

/*
 * Pushes to the implementation slot's responsible scope when TakeInWorkDocumentAction runs, self
 * included.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push;

public class TakeInWorkDocumentPushTrigger : DocumentPushTrigger<TakeInWorkDocumentCommand>
{
    protected override bool ExceptSelfPush => false;

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<TakeInWorkDocumentAction>();
    }

    protected override List<Profile> GetReceiversProfiles(TakeInWorkDocumentCommand args)
    {
        // The scope list is returned directly rather than copied into a new list.
        return DocumentMembership.GetImplementationSlotResponsibleScope(args.Slot);
    }
}

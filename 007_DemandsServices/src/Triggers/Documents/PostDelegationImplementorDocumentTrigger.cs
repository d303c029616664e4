/*
 * Queues a job that posts a slot's implementor delegation whenever responsibles are set, a person
 * sets or unsets themselves as responsible, responsibility is taken into work, or the
 * start-implementation trigger runs; the job receives only the document and the slot.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Services.Actions.Documents;
using Demands.Services.Jobs;

namespace Demands.Services.Triggers.Documents;

public class PostDelegationImplementorDocumentTrigger : DocumentTrigger<SetResponsiblesDocumentCommand>
{
    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<SetResponsiblesDocumentAction>();
        builder.Add<SetOneselfResponsibleDocumentAction>();
        builder.Add<UnsetOneselfResponsibleDocumentAction>();
        builder.Add<TakeInWorkResponsibilityDocumentAction>();
        builder.Add<StartImplementationDocumentTrigger>();
    }

    protected override void Execute(SetResponsiblesDocumentCommand args)
    {
        PendingJobs.Add(new PostDocumentDelegationImplementorJob
        {
            Document = args.Document,
            Slot = args.Slot,
        });
    }
}

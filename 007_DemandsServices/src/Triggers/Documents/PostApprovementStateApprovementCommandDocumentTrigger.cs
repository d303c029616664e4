/*
 * After an approvement action such as accepting, rejecting or refusing, or reverting an accept or
 * reject, queues a job that posts the slot owner's new approvement state with the action's comment
 * and history time. Its Order is -1, below the 1 and 3 used by the end-of-approvement and
 * end-of-implementation triggers.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Services.Actions.Documents;
using Demands.Services.Jobs;

namespace Demands.Services.Triggers.Documents;

public class PostApprovementStateApprovementCommandDocumentTrigger : DocumentTrigger<IApprovementCommand>
{
    public override int Order
    {
        get { return -1; }
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<RejectDocumentAction>();
        builder.Add<RevertRejectDocumentAction>();
        builder.Add<AcceptDocumentAction>();
        builder.Add<RevertAcceptDocumentAction>();
        builder.Add<RefuseToApproveDocumentAction>();
    }

    protected override void Execute(IApprovementCommand args)
    {
        PendingJobs.Add(new PostDocumentApprovementStateJob
        {
            Document = args.Document,
            Comment = args.Comment,
            Time = args.HistoryItem.Date,
            SlotOwner = args.Slot.Owner,
            State = args.Slot.ApprovementState,
        });
    }
}

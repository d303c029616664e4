/*
 * After the start-approvement trigger runs, queues one state-posting job per approvement slot it
 * started, carrying each slot's owner and approvement state and the history item's time. No
 * comment is set, unlike the job queued for single approvement actions.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;
using Demands.Services.Jobs;

namespace Demands.Services.Triggers.Documents;

public class PostApprovementStateStartApprovementCommandDocumentTrigger : DocumentTrigger<IStartApprovementCommand>
{
    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<StartApprovementDocumentTrigger>();
    }

    protected override void Execute(IStartApprovementCommand args)
    {
        args.StartedApprovementSlots.ForEach(x => PendingJobs.Add(new PostDocumentApprovementStateJob
        {
            Document = args.Document,
            Time = args.HistoryItem.Date,
            SlotOwner = x.Owner,
            State = x.ApprovementState,
        }));
    }
}

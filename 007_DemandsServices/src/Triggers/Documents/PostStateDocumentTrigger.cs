/*
 * Queues a job that posts the document's current state after state-changing actions such as
 * reject, revoke, delete, sending to approvement or returning to work, and after the
 * end-of-approvement and end-of-implementation triggers.
 */
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Services.Actions.Documents;
using Demands.Services.Jobs;

namespace Demands.Services.Triggers.Documents;

public class PostStateDocumentTrigger : DocumentTrigger<DocumentCommand>
{
    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<RejectDocumentAction>();
        builder.Add<RevertRejectDocumentAction>();
        builder.Add<RevokeDocumentAction>();
        builder.Add<DeleteDocumentAction>();
        builder.Add<SendToApprovementDocumentAction>();
        builder.Add<ResendToApprovementDocumentAction>();
        builder.Add<ReturnToWorkDocumentAction>();
        builder.Add<BackToWorkDocumentAction>();
        builder.Add<EndApprovementDocumentTrigger>();
        builder.Add<EndImplementationDocumentTrigger>();
    }

    protected override void Execute(DocumentCommand args)
    {
        PendingJobs.Add(new PostDocumentStateJob
        {
            Document = args.Document,
            State = args.Document.State,
            Comment = GetComment(args),
            Time = args.HistoryItem.Date,
        });
    }

    private string? GetComment(DocumentCommand args)
    {
        // Only revoke and reject commands supply a comment; for every other command, or when their
        // comment is null, the job gets null.
        return (args as RevokeDocumentCommand)?.Comment
            ?? (args as RejectDocumentCommand)?.Comment;
    }
}

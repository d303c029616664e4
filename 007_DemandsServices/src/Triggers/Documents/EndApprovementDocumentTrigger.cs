/*
 * Moves a document from on-approvement to approved once every approvement slot is signed; it
 * listens to any document action and has an Order of 1.
 */
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.Triggers.Documents;

public class EndApprovementDocumentTrigger : DocumentTrigger<IEndApprovementCommand>
{
    public override int Order
    {
        get { return 1; }
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<IDocumentAction>();
    }

    public override bool CanExecute(IEndApprovementCommand args)
    {
        var document = args.Document;
        // All is true for an empty list, so a document on approvement with no approvement slots is
        // approved at once.
        return document.State == DocumentState.OnApprovement 
            && document.Approvement.All(x => x.Signature is not null);
    }

    protected override void Execute(IEndApprovementCommand args)
    {
        args.Document.State = DocumentState.Approved;
    }
}

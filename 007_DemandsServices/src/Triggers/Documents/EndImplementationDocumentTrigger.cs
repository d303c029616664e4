/*
 * Ends implementation of a document after any document action, choosing between implemented and
 * not implemented. Both the readiness check and the outcome look at the final implementation
 * slots: those whose previous slots are all signed and whose next slots are all still in process.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Triggers.Documents;

public class EndImplementationDocumentTrigger : DocumentTrigger<IEndImplementationCommand>
{
    public override int Order
    {
        get { return 3; }
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<IDocumentAction>();
    }

    public override bool CanExecute(IEndImplementationCommand args)
    {
        return args.Document.State == DocumentState.OnImplementation
            && args.Document.Type.AllowImplementation
            && IsReadyToEndImplementation(args.Document);
    }

    protected override void Execute(IEndImplementationCommand args)
    {
        var document = args.Document;
        document.State = GetEndImplementationDocumentState(document);
    }

    private DocumentState GetEndImplementationDocumentState(Document document)
    {
        // When the document type does not allow several refusals, a single not-implemented slot
        // ends the whole document as not implemented, matching the early true returned by the
        // readiness check.
        if (!document.Type.AllowMultipleRefusingToImplement)
        {
            if (document.Implementation.Any(x => x.ImplementationState == ImplementationState.NotImplemented))
            {
                return DocumentState.NotImplemented;
            }
        }

        // Otherwise the document is not implemented only if every final slot was not implemented;
        // one implemented final slot is enough for implemented. An empty final-slot list also
        // yields not implemented.
        return GetEndImplementation(document).All(x => x.ImplementationState == ImplementationState.NotImplemented)
            ? DocumentState.NotImplemented
            : DocumentState.Implemented;
    }

    private bool IsReadyToEndImplementation(Document document)
    {
        if (!document.Type.AllowMultipleRefusingToImplement)
        {
            if (document.Implementation.Any(x => x.ImplementationState == ImplementationState.NotImplemented))
            {
                return true;
            }
        }
        
        return GetEndImplementation(document).All(x => x.Signature is not null);
    }

    private List<ImplementationSlot> GetEndImplementation(Document document)
    {
        return document.Implementation
            .Where(x => x.PreviousSlots.All(s => s.Signature is not null))
            .Where(x => x.GetNextSlots().All(s => s.ImplementationState == ImplementationState.InProcess))
            .ToList();
    }
}

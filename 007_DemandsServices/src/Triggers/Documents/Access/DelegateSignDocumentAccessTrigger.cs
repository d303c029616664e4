/*
 * Gives the new delegate of a sign delegation access to the document and, on behalf of the acting
 * profile, to its references.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Access;

public class DelegateSignDocumentAccessTrigger : DocumentAccessTrigger<DelegateSignDocumentCommand>
{
    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<DelegateSignDocumentAction>();
    }

    protected override async Task ExecuteAsync(DelegateSignDocumentCommand args)
    {
        var accessPermission = GetAccessPermission(args.NewDelegation);

        // Only one permission is built; its ReceiverEmployee is reused for the reference grant so
        // both grants target the same employee.
        TryAddAccessPermission(args.Document, accessPermission);
        await TryGrantAccessToReferences(args.Document, args.Profile, accessPermission.ReceiverEmployee);
    }
}

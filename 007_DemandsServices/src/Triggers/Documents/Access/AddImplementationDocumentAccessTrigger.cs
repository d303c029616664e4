/*
 * Grants document access to everyone receiving a newly added implementation slot when
 * AddImplementationDocumentAction runs, then extends that access to referenced documents.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Access;

public class AddImplementationDocumentAccessTrigger : DocumentAccessTrigger<AddImplementationDocumentCommand>
{
    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<AddImplementationDocumentAction>();
    }

    protected override async Task ExecuteAsync(AddImplementationDocumentCommand args)
    {
        // Each added slot can yield several permissions, so SelectMany flattens them; ToList
        // materialises once so the same list feeds both the document grant and the reference
        // grant.
        var accessPermissions = args
            .AddedImplementationSlots
            .SelectMany(GetAccessPermissions)
            .ToList();

        accessPermissions.ForEach(x => TryAddAccessPermission(args.Document, x));
        // Reference access is granted on behalf of the document's author profile, not the acting
        // user, for every receiver collected above.
        await TryGrantAccessToReferences(args.Document, 
            args.Document.AuthorProfile, 
            accessPermissions.Select(x => x.ReceiverEmployee));
    }
}

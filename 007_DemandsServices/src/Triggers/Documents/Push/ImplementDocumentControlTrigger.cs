/*
 * Pushes notifications about a document being implemented to the controllers of the command slot's
 * implementation task, firing whenever ImplementDocumentAction runs.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Actions.Documents;
using Demands.Services.NoteStickers.Factories;

namespace Demands.Services.Triggers.Documents.Push;

public class ImplementDocumentControlTrigger : DocumentPushTrigger<ImplementDocumentCommand>
{
    protected override List<Profile> GetReceiversProfiles(ImplementDocumentCommand args)
    {
        // Keeps only the implementation-control entries whose task equals the slot's task, then
        // flattens each entry's control scope into one list. No matching entry gives an empty
        // list, and a profile found in two matching scopes appears twice.
        return args
            .Document
            .ImplementationControl
            .Where(x => x.ImplementationTask == args.Slot.Task)
            .SelectMany(DocumentMembership.GetImplementationControlScope)
            .ToList();
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<ImplementDocumentAction>();
    }
}

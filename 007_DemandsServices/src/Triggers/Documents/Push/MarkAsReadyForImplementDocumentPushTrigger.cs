/*
 * On MarkAsReadyForImplementDocumentAction, notifies both the document's controllers and the
 * members of the command's implementation slot, with ExceptSelfPush turned off.
 */
using System.Collections.Generic;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Actions.Documents;
using Demands.Services.NoteStickers.Factories;

namespace Demands.Services.Triggers.Documents.Push;

public class MarkAsReadyForImplementDocumentPushTrigger : DocumentPushTrigger<MarkAsReadyForImplementDocumentCommand>
{
    protected override bool ExceptSelfPush => false;

    protected override List<Profile> GetReceiversProfiles(MarkAsReadyForImplementDocumentCommand args)
    {
        // The control-scope list is extended in place, so controllers come first and slot members
        // follow. Nothing removes a profile that is in both scopes, so such a profile is listed
        // twice.
        var result = DocumentMembership.GetDocumentControlScope(args.Document);
        result.AddRange(DocumentMembership.GetImplementationSlotMemberScope(args.Slot));
        return result;
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<MarkAsReadyForImplementDocumentAction>();
    }
}

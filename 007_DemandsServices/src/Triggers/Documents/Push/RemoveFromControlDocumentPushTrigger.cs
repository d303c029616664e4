/*
 * When RemoveFromControlDocumentAction runs, notifies the people of the control seat that the
 * command removed, with ExceptSelfPush turned off.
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

public class RemoveFromControlDocumentPushTrigger : DocumentPushTrigger<RemoveFromControlDocumentCommand>
{
    protected override bool ExceptSelfPush => false;

    protected override List<Profile> GetReceiversProfiles(RemoveFromControlDocumentCommand args)
    {
        // Receivers come from the removed seat carried in the command, not from the document's
        // current control scope.
        return DocumentMembership.GetDocumentControlSeatScope(args.RemovedControlSeat);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<RemoveFromControlDocumentAction>();
    }
}

/*
 * Notifies the members of the implementation slot named in the command when
 * ImplementDocumentAction runs, next to the control trigger that subscribes to the same action.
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

public class ImplementDocumentMemberPushTrigger : DocumentPushTrigger<ImplementDocumentCommand>
{
    /// <summary>
    /// ExceptSelfPush is turned off here, while the control trigger for the same action keeps the
    /// inherited setting.
    /// </summary>
    protected override bool ExceptSelfPush => false;

    protected override List<Profile> GetReceiversProfiles(ImplementDocumentCommand args)
    {
        // Receivers come only from the command's slot, not from the document's control entries.
        return DocumentMembership.GetImplementationSlotMemberScope(args.Slot);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<ImplementDocumentAction>();
    }
}

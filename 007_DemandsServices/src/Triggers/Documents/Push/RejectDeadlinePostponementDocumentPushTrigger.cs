/*
 * On RejectDeadlinePostponementDocumentAction, notifies the scope of the deadline postponement
 * that was rejected.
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

public class RejectDeadlinePostponementDocumentPushTrigger : DocumentPushTrigger<RejectDeadlinePostponementDocumentCommand>
{
    protected override List<Profile> GetReceiversProfiles(RejectDeadlinePostponementDocumentCommand args)
    {
        // The delegation's postponement wins when the delegation and its postponement are both
        // present; otherwise the slot's is used. A delegation whose postponement is null still
        // falls back to the slot, and if neither yields one, null is passed on to
        // GetDeadlinePostponementScope.
        var postponement = args.ImplementationDelegation?.DeadlinePostponement
                           ?? args.ImplementationSlot?.DeadlinePostponement;
        return DocumentMembership.GetDeadlinePostponementScope(postponement);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<RejectDeadlinePostponementDocumentAction>();
    }
}

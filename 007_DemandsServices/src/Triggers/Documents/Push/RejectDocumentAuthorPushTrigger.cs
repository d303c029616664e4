/*
 * Four triggers all run on RejectDocumentAction, and each reaches a different audience of one
 * rejection: the author, the author's supervisor approvers, the document's controllers, and the
 * responsible of the approvement slot in the command. The first three send through external
 * services with fixed titles; the author gets its own title while supervisors and controllers
 * share one. The responsible trigger has no title or external flag and is the only one that turns
 * ExceptSelfPush off.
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

public class RejectDocumentAuthorPushTrigger : DocumentPushTrigger<RejectDocumentCommand>
{
    /// <summary>
    /// A title addressed to the author, distinct from the one shared by the supervisor and control
    /// triggers.
    /// </summary>
    protected override string NotificationTitle => "Ваш документ отклонен";
    protected override bool NotifyViaExternalServices => true;

    protected override List<Profile> GetReceiversProfiles(RejectDocumentCommand args)
    {
        return DocumentMembership.GetDocumentAuthorScope(args.Document);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<RejectDocumentAction>();
    }
}

public class RejectDocumentAuthorSupervisorApproversPushTrigger : DocumentPushTrigger<RejectDocumentCommand>
{
    protected override string NotificationTitle => "Документ отклонен";
    protected override bool NotifyViaExternalServices => true;

    protected override List<Profile> GetReceiversProfiles(RejectDocumentCommand args)
    {
        // Receivers come from the document alone, through the scope of the author's supervisor
        // approvers.
        return DocumentMembership.GetDocumentAuthorSupervisorApproversScope(args.Document);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<RejectDocumentAction>();
    }
}

public class RejectDocumentControlPushTrigger : DocumentPushTrigger<RejectDocumentCommand>
{
    protected override string NotificationTitle => "Документ отклонен";
    protected override bool NotifyViaExternalServices => true;

    protected override List<Profile> GetReceiversProfiles(RejectDocumentCommand args)
    {
        // Controllers of the whole document, regardless of the slot that rejected.
        return DocumentMembership.GetDocumentControlScope(args.Document);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<RejectDocumentAction>();
    }
}

public class RejectDocumentResponsiblePushTrigger : DocumentPushTrigger<RejectDocumentCommand>
{
    /// <summary>
    /// Turned off only here among the four rejection triggers.
    /// </summary>
    protected override bool ExceptSelfPush => false;

    protected override List<Profile> GetReceiversProfiles(RejectDocumentCommand args)
    {
        // Uses the approvement slot from the command, so only those responsible for that slot are
        // notified.
        return DocumentMembership.GetApprovementSlotResponsibleScope(args.Slot);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<RejectDocumentAction>();
    }
}

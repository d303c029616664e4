/*
 * Three triggers on RevertAcceptDocumentAction notify the author, the controllers and the
 * approvement slot's responsible when an accepted document goes back to review. The author and
 * control triggers share one fixed title and send through external services. The responsible
 * trigger keeps the inherited title and flags but turns ExceptSelfPush off.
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

public class RevertAcceptDocumentAuthorPushTrigger : DocumentPushTrigger<RevertAcceptDocumentCommand>
{
    /// <summary>
    /// The same title string is used by the control trigger below and by the author trigger on a
    /// reverted refusal.
    /// </summary>
    protected override string NotificationTitle => "Документ вернули к рассмотрению";
    protected override bool NotifyViaExternalServices => true;

    protected override List<Profile> GetReceiversProfiles(RevertAcceptDocumentCommand args)
    {
        // Author scope comes from the document alone.
        return DocumentMembership.GetDocumentAuthorScope(args.Document);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<RevertAcceptDocumentAction>();
    }
}

public class RevertAcceptDocumentControlPushTrigger : DocumentPushTrigger<RevertAcceptDocumentCommand>
{
    protected override string NotificationTitle => "Документ вернули к рассмотрению";
    protected override bool NotifyViaExternalServices => true;

    protected override List<Profile> GetReceiversProfiles(RevertAcceptDocumentCommand args)
    {
        // Controllers of the whole document.
        return DocumentMembership.GetDocumentControlScope(args.Document);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<RevertAcceptDocumentAction>();
    }
}

public class RevertAcceptDocumentResponsiblePushTrigger : DocumentPushTrigger<RevertAcceptDocumentCommand>
{
    protected override bool ExceptSelfPush => false;

    protected override List<Profile> GetReceiversProfiles(RevertAcceptDocumentCommand args)
    {
        // Uses the approvement slot from the command, so only that slot's responsible are
        // notified.
        return DocumentMembership.GetApprovementSlotResponsibleScope(args.Slot);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<RevertAcceptDocumentAction>();
    }
}

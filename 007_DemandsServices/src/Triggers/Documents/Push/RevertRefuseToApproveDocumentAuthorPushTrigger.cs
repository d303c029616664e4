/*
 * On RevertRefuseToApproveDocumentAction, notifies only the document's author, also through
 * external services, with a fixed title.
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

public class RevertRefuseToApproveDocumentAuthorPushTrigger : DocumentPushTrigger<RevertRefuseToApproveDocumentCommand>
{
    /// <summary>
    /// Same title text as the author and control triggers on a reverted acceptance, so both
    /// reversals read alike to the author.
    /// </summary>
    protected override string NotificationTitle => "Документ вернули к рассмотрению";
    protected override bool NotifyViaExternalServices => true;

    protected override List<Profile> GetReceiversProfiles(RevertRefuseToApproveDocumentCommand args)
    {
        // Author scope is taken from the document; the command's other data is not used.
        return DocumentMembership.GetDocumentAuthorScope(args.Document);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<RevertRefuseToApproveDocumentAction>();
    }
}

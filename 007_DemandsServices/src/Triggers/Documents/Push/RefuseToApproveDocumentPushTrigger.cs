/*
 * Three triggers all run on RefuseToApproveDocumentAction and split the audience of one refusal:
 * the document's author, its controllers, and the responsible of the approvement slot in the
 * command. Each builds its own receiver list, so a profile that fits two roles can be notified by
 * two triggers. None of them sets a title or external delivery.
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

public class RefuseToApproveDocumentAuthorPushTrigger : DocumentPushTrigger<RefuseToApproveDocumentCommand>
{
    protected override List<Profile> GetReceiversProfiles(RefuseToApproveDocumentCommand args)
    {
        // Author scope is resolved from the document alone; the slot in the command plays no part.
        return DocumentMembership.GetDocumentAuthorScope(args.Document);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<RefuseToApproveDocumentAction>();
    }
}

public class RefuseToApproveDocumentControlPushTrigger : DocumentPushTrigger<RefuseToApproveDocumentCommand>
{
    protected override List<Profile> GetReceiversProfiles(RefuseToApproveDocumentCommand args)
    {
        // Controllers of the whole document, independent of which slot refused.
        return DocumentMembership.GetDocumentControlScope(args.Document);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<RefuseToApproveDocumentAction>();
    }
}

public class RefuseToApproveDocumentResponsiblePushTrigger : DocumentPushTrigger<RefuseToApproveDocumentCommand>
{
    /// <summary>
    /// Only the responsible trigger turns ExceptSelfPush off; the author and control triggers keep
    /// the inherited setting.
    /// </summary>
    protected override bool ExceptSelfPush => false;

    protected override List<Profile> GetReceiversProfiles(RefuseToApproveDocumentCommand args)
    {
        // Uses the approvement slot from the command, so the receivers are those responsible for
        // the slot where approval was refused.
        return DocumentMembership.GetApprovementSlotResponsibleScope(args.Slot);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<RefuseToApproveDocumentAction>();
    }
}

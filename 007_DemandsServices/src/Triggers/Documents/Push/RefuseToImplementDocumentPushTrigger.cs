/*
 * Three triggers on RefuseToImplementDocumentAction notify the author, the controllers and the
 * slot's responsible about a refused implementation. Only the author trigger has a fixed title and
 * external delivery, and only the responsible trigger turns ExceptSelfPush off. The control
 * trigger merges whole-document control with the control attached to the slot's task.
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

public class RefuseToImplementDocumentAuthorPushTrigger : DocumentPushTrigger<RefuseToImplementDocumentCommand>
{
    protected override string NotificationTitle => "Отказались от выполнения документа";
    protected override bool NotifyViaExternalServices => true;

    protected override List<Profile> GetReceiversProfiles(RefuseToImplementDocumentCommand args)
    {
        // Author scope comes from the document only.
        return DocumentMembership.GetDocumentAuthorScope(args.Document);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<RefuseToImplementDocumentAction>();
    }
}

public class RefuseToImplementDocumentControlPushTrigger : DocumentPushTrigger<RefuseToImplementDocumentCommand>
{
    protected override List<Profile> GetReceiversProfiles(RefuseToImplementDocumentCommand args)
    {
        // Starts from the controllers of the whole document.
        var result = DocumentMembership.GetDocumentControlScope(args.Document);
        // Adds the controllers of the implementation-control entries tied to the same task as the
        // command's slot, the same selection the implement control trigger makes.
        var seatTaskScope = args
            .Document
            .ImplementationControl
            .Where(x => x.ImplementationTask == args.Slot.Task)
            .SelectMany(DocumentMembership.GetImplementationControlScope);
        // Union returns each profile once under its default equality, in first-seen order: control
        // scope [A, B] and task scope [B, C] give [A, B, C].
        return result.Union(seatTaskScope).Distinct().ToList();
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<RefuseToImplementDocumentAction>();
    }
}

public class RefuseToImplementDocumentResponsiblePushTrigger : DocumentPushTrigger<RefuseToImplementDocumentCommand>
{
    protected override bool ExceptSelfPush => false;

    protected override List<Profile> GetReceiversProfiles(RefuseToImplementDocumentCommand args)
    {
        // Builds the list the override must return from the responsible scope of the command's
        // slot.
        return DocumentMembership.GetImplementationSlotResponsibleScope(args.Slot).ToList();
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<RefuseToImplementDocumentAction>();
    }
}

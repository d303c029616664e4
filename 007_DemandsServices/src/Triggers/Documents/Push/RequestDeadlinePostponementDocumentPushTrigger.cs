/*
 * On RequestDeadlinePostponementDocumentAction, notifies the scope of the requested deadline
 * postponement, also through external services. Each receiver's message text is the text of a note
 * sticker built by the postponement request factory from the document, the history item and that
 * receiver.
 */
using System.Collections.Generic;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Actions.Documents;
using Demands.Services.NoteStickers.Factories;

namespace Demands.Services.Triggers.Documents.Push;

public class RequestDeadlinePostponementDocumentPushTrigger : DocumentPushTrigger<RequestDeadlinePostponementDocumentCommand>
{
    protected override bool NotifyViaExternalServices => true;

    protected override string GetNotificationText(RequestDeadlinePostponementDocumentCommand args, Profile receiver)
    {
        // The factory runs once per receiver and only the sticker's text is used.
        return Service<RequestDeadlinePostponementNoteStickerFactory>
            .GetInstance()
            .CreateNoteSticker(args.Document, args.HistoryItem, receiver)
            .Text;
    }

    protected override List<Profile> GetReceiversProfiles(RequestDeadlinePostponementDocumentCommand args)
    {
        // Same fallback as on rejection: the delegation's postponement if present, else the
        // slot's, else null.
        var postponement = args.ImplementationDelegation?.DeadlinePostponement
                           ?? args.ImplementationSlot?.DeadlinePostponement;
        return DocumentMembership.GetDeadlinePostponementScope(postponement);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<RequestDeadlinePostponementDocumentAction>();
    }
}

/*
 * Notifies document controllers and implementation slot members when
 * RefuseToImplementResponsibilityDocumentAction runs, also through external services. Instead of
 * fixed strings, each receiver gets the document's title and a text built per receiver. That text
 * comes from the matching note-sticker factory, using the document, the history item in the
 * command and that receiver.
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

public class RefuseToImplementResponsibilityDocumentPushTrigger : DocumentPushTrigger<
    RefuseToImplementResponsibilityDocumentCommand>
{
    protected override bool NotifyViaExternalServices => true;
    protected override bool ExceptSelfPush => false;

    protected override string GetNotificationTitle(RefuseToImplementResponsibilityDocumentCommand args, Profile receiver)
    {
        // Every receiver gets the same title: the document's own title.
        return args.Document.Title;
    }

    protected override string GetNotificationText(
        RefuseToImplementResponsibilityDocumentCommand args,
        Profile receiver)
    {
        // Builds a whole note sticker for each receiver and keeps only its text, so the factory
        // runs once per receiver.
        return Service<RefuseToImplementResponsibilityDocumentNoteStickerFactory>
            .GetInstance()
            .CreateNoteSticker(args.Document, args.HistoryItem, receiver)
            .Text;
    }

    protected override List<Profile> GetReceiversProfiles(RefuseToImplementResponsibilityDocumentCommand args)
    {
        // Controllers come first and slot members are appended to the same list; overlaps are
        // kept.
        var result = DocumentMembership.GetDocumentControlScope(args.Document);
        result.AddRange(DocumentMembership.GetImplementationSlotMemberScope(args.Slot));
        return result;
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<RefuseToImplementResponsibilityDocumentAction>();
    }
}

/*
 * Three triggers on ReturnToWorkDocumentAction notify the author, the controllers and the members
 * of the command's implementation slot. The author and control triggers use the inherited titles
 * and flags. The slot-member trigger sends through external services, turns ExceptSelfPush off and
 * builds its title per receiver from a note sticker.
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

public class ReturnToWorkDocumentAuthorPushTrigger : DocumentPushTrigger<ReturnToWorkDocumentCommand>
{
    protected override List<Profile> GetReceiversProfiles(ReturnToWorkDocumentCommand args)
    {
        // Author scope is taken from the document; the slot in the command is not used.
        return DocumentMembership.GetDocumentAuthorScope(args.Document);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<ReturnToWorkDocumentAction>();
    }
}

public class ReturnToWorkDocumentControlPushTrigger : DocumentPushTrigger<ReturnToWorkDocumentCommand>
{
    protected override List<Profile> GetReceiversProfiles(ReturnToWorkDocumentCommand args)
    {
        // Controllers of the whole document, independent of the slot.
        return DocumentMembership.GetDocumentControlScope(args.Document);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<ReturnToWorkDocumentAction>();
    }
}

public class ReturnToWorkDocumentSlotMemberPushTrigger : DocumentPushTrigger<ReturnToWorkDocumentCommand>
{
    protected override bool NotifyViaExternalServices => true;
    protected override bool ExceptSelfPush => false;

    /// <summary>
    /// The title, not the text, is the note sticker's text, built once per receiver from the
    /// document, the history item and that receiver; the text is left to the inherited logic.
    /// </summary>
    protected override string GetNotificationTitle(ReturnToWorkDocumentCommand args, Profile receiver)
    {
        return Service<ReturnToWorkDocumentNoteStickerFactory>
            .GetInstance()
            .CreateNoteSticker(args.Document, args.HistoryItem, receiver)
            .Text;
    }

    protected override List<Profile> GetReceiversProfiles(ReturnToWorkDocumentCommand args)
    {
        // Receivers are the members of the slot in the command.
        return DocumentMembership.GetImplementationSlotMemberScope(args.Slot);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<ReturnToWorkDocumentAction>();
    }
}

/*
 * Notifies the responsibles of started implementation slots, both personal and org-unit, unless
 * the command is a self-assignment. The title is the document title, and the text is taken per
 * receiver from a note sticker built for the document and its history item. Pushes go through
 * external services too, and history is recorded under the start-implementation type with self
 * excluded.
 */
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.NoteStickers.Factories;

namespace Demands.Services.Triggers.Documents.Push;

public class StartImplementationDocumentResponsiblePushTrigger : DocumentPushTrigger<IStartImplementationCommand>
{
    protected override bool ExceptSelfHistoryItem => true;

    protected override bool NotifyViaExternalServices => true;

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<StartImplementationDocumentTrigger>();
    }

    /// <summary>
    /// Returning false for SetOneselfImplementorDocumentCommand skips the whole trigger when a user
    /// assigns themselves.
    /// </summary>
    public override bool CanExecute(IStartImplementationCommand args)
    {
        return args is not SetOneselfImplementorDocumentCommand;
    }

    /// <summary>
    /// Title varies per command instead of a fixed NotificationTitle: it is the document's own
    /// title.
    /// </summary>
    protected override string GetNotificationTitle(IStartImplementationCommand args, Profile receiver)
    {
        return args.Document.Title;
    }

    protected override string GetNotificationText(IStartImplementationCommand args, Profile receiver)
    {
        // The factory is resolved through Service<T>.GetInstance on every call, and the sticker is
        // built per receiver, so the text can differ between receivers; only its Text is used.
        var noteSticketText = Service<StartImplementationDocumentNoteStickerFactory>.GetInstance()
            .CreateNoteSticker(args.Document, args.HistoryItem, receiver)
            .Text;
        
        return noteSticketText; 
    }

    protected override List<Profile> GetReceiversProfiles(IStartImplementationCommand args)
    {
        var receivers = new List<Profile>();
        // First pass adds the personal responsible scope of every slot.
        foreach (var implementationSlot in args.StartedImplementationSlots)
        {
            var receiversProfiles = DocumentMembership.GetImplementationSlotResponsibleScope(implementationSlot);
            receivers.AddRange(receiversProfiles);
        }

        // Second pass adds org-unit scopes, so all personal receivers come before unit receivers;
        // a person in both scopes appears twice.
        foreach (var implementationSlot in args.StartedImplementationSlots)
        {
            var receiversProfiles = DocumentMembership.GetImplementationSlotResponsibleOrgUnitScope(implementationSlot);
            receivers.AddRange(receiversProfiles);
        }

        return receivers;
    }

    protected override string GetProfileHistoryItemType(IStartImplementationCommand args)
    {
        return ProfileHistoryItemType.StartImplementationCommand;
    }
}

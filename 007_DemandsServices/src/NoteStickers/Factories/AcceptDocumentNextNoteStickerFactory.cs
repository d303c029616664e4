/*
 * Never adds to the document history, because CanCreate always returns false. It produces only the
 * profile-history line "Документ поступил на согласование." for receivers who became approvers in
 * the step this acceptance started. The author shown is the profile item's Initiator when one is
 * set.
 */
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Services.NoteStickers.Factories;

/// <summary>
/// Фабрика заметок истории документа для команды AcceptDocumentCommand.
/// Показывается при переходе документа на следующий шаг согласования.
/// </summary>
public class AcceptDocumentNextNoteStickerFactory : NoteStickerFactory<AcceptDocumentCommand>
{
    protected override bool CanCreate(NoteStickerSource<AcceptDocumentCommand> source)
    {
        return false;
    }

    protected override Profile GetAuthorProfile(DocumentHistoryItem item, ProfileHistoryItem profileHistoryItem = null)
    {
        var profile = base.GetAuthorProfile(item, profileHistoryItem);
        // Falls back to the base author, the history item's profile, when the profile item or its
        // Initiator is null.
        return profileHistoryItem?.Initiator ?? profile;
    }

    protected override bool CanCreateProfileHistoryText(NoteStickerSource<AcceptDocumentCommand> source)
    {
        // The profile item's Type must be SendToApprovementDocumentCommand, not the name of this
        // factory's command type.
        var check2 = source.ProfileHistoryItem?.Type == "SendToApprovementDocumentCommand";
        var allReceivers = source.Command.StartedApprovementSlots.Select(x => x.Owner).Concat(source.Command.StartedApprovementSlots.SelectMany(x => x.Delegations.Select(sx => sx.Signer)));
        // The receiver must be a newly started approver, as slot owner or delegated signer, and
        // must not own the slot that was accepted.
        var check1 = source.Receiver.Appointment != source.Command.Slot.Owner && allReceivers.Any(x => x == source.Receiver.Appointment);
        return check1 && check2;
    }

    protected override string GetSimpleTextTemplate(NoteStickerSource<AcceptDocumentCommand> source, ProfileHistoryItem profileHistoryItem=null) => "Документ поступил на согласование.";
}

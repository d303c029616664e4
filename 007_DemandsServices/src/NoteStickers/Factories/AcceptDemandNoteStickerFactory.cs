/*
 * Builds history notes for accepting an approvement slot. In document history, only members of the
 * accepted slot see the note. The profile-history path adds several filters, leaving the case of a
 * newly started approver to AcceptDocumentNextNoteStickerFactory. Both template methods pick
 * wording from the receiver's delegation and the slot Purpose. Only the document-history variant
 * reads the document, to refine the ReceiverApproving wording.
 */
using System;
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.NoteStickers.Factories;

/// <summary>
/// Фабрика заметок истории документа для команды AcceptDemandDocumentCommand.
/// </summary>
public class AcceptDemandNoteStickerFactory : NoteStickerFactory<AcceptDocumentCommand>
{
    protected override bool CanCreate(NoteStickerSource<AcceptDocumentCommand> source)
        => source.Command.Slot.HasMember(source.Receiver.Appointment);

    protected override bool CanCreateProfileHistoryText(NoteStickerSource<AcceptDocumentCommand> source)
    {
        var profileHistoryItem = source.ProfileHistoryItem;
        // A null profile item compares null against a type name and yields false, so the Type
        // reads below never run on null.
        var check1 = source.Command.GetType().Name == profileHistoryItem?.Type;
        if (!check1)
            return false;

        // Multicast announcements of this command never get profile-history text.
        if (profileHistoryItem.Type == "MulticastAnnouncement")
            return false;

        // Receivers who are members of implementation slots started by this acceptance are left
        // out.
        if (source.Command.StartedImplementationSlots.SelectMany(x => x.GetMembers()).Any(x => x == source.Receiver.Appointment))
            return false;

        // Collects the owners and delegated signers of every approvement slot that this acceptance
        // started.
        var allReceivers = source.Command.StartedApprovementSlots.Select(x => x.Owner).Concat(source.Command.StartedApprovementSlots.SelectMany(x => x.Delegations.Select(sx => sx.Signer)));
        // Passes for the accepted slot's owner, or for anyone who is not a newly started approver.
        // This is the exact negation of check1 in AcceptDocumentNextNoteStickerFactory, so each
        // receiver gets the text from only one of the two factories.
        var check2 = source.Receiver.Appointment == source.Command.Slot.Owner || allReceivers.All(x => x != source.Receiver.Appointment);
        return base.CanCreateProfileHistoryText(source) && check2;
    }

    protected override string GetSimpleTextTemplate(NoteStickerSource<AcceptDocumentCommand> source, ProfileHistoryItem profileHistoryItem)
    {
        var approvementSlot = source.Command.Slot;
        var receiver = source.Receiver;
        // SingleOrDefault throws if the receiver signs more than one delegation on this slot.
        var slotDelegation = approvementSlot.Delegations.SingleOrDefault(x => x.Signer == receiver.Appointment);
        if (slotDelegation != null)
            return "[author] принял[ending] документ.";

        // An unknown Purpose throws. A new purpose must be added here and in GetTextTemplate.
        return approvementSlot.Purpose switch
        {
            "InnerChiefApproving" or "InnerEmployeeApproving" or "OuterApproving" => "[author] согласовал[ending] документ.",
            "Ratification" => "[author] утвердил[ending] документ.",
            "ReceiverApproving" => "[author] принял[ending] документ.",
            _ => throw new ArgumentOutOfRangeException(nameof(approvementSlot.Purpose))
        };
    }

    protected override string GetTextTemplate(NoteStickerSource<AcceptDocumentCommand> source)
    {
        var approvementSlot = source.Command.Slot;
        var receiver = source.Receiver;
        var slotDelegation = approvementSlot.Delegations.SingleOrDefault(x => x.Signer == receiver.Appointment);
        if (slotDelegation != null)
            return "[author] принял[ending] документ.";

        // This switch differs from GetSimpleTextTemplate only in the ReceiverApproving branch.
        // That branch reads source.Document, which is null on the profile-history path.
        return approvementSlot.Purpose switch
        {
            "InnerChiefApproving" or "InnerEmployeeApproving" or "OuterApproving" => "[author] согласовал[ending] документ.",
            "Ratification" => "[author] утвердил[ending] документ.",
            "ReceiverApproving" => GetReceiverApprovingTextTemplate(source.Document),
            _ => throw new ArgumentOutOfRangeException(nameof(approvementSlot.Purpose))
        };
    }

    protected override string GetRemark(NoteStickerSource<AcceptDocumentCommand> source) => source.Command.Comment;

    /// <summary>
    /// A Registred document gets the "taken into work" wording. Otherwise the plain acceptance text
    /// is used, with a note about addressee approval appended when the document type allows
    /// implementation.
    /// </summary>
    protected virtual string GetReceiverApprovingTextTemplate(Document demand)
    {
        if (demand.State == DocumentState.Registred)
            return "[author] принял[ending] документ в работу.";
        
        var noteSticker = "[author] принял[ending] документ.";
        if (demand.Type.AllowImplementation)
        {
            noteSticker += " Он поступит в работу после согласования адресатами.";
        }
        return noteSticker;
    }
}

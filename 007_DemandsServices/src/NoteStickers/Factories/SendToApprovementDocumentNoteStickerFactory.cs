/*
 * Builds note stickers for sending a document to approvement, made only when the receiver is the
 * author's own employee. Profile-history text is turned off for "MulticastAnnouncement" items and
 * otherwise left to the base rule. Both texts name the author profile's RealEmployee as a declined
 * last name with initials.
 */
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.LanguageUtils;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Services.NoteStickers.Factories;

public class SendToApprovementDocumentNoteStickerFactory: 
    NoteStickerFactory<SendToApprovementDocumentCommand>
{
    protected override bool CanCreate(
        NoteStickerSource<SendToApprovementDocumentCommand> source)
    {
        return source.HistoryItem.Profile.Employee == 
               source.Receiver.Employee;
    }

    protected override bool CanCreateProfileHistoryText(
        NoteStickerSource<SendToApprovementDocumentCommand> source)
    {
        // A null ProfileHistoryItem is not equal to the literal, so it falls through to the base
        // check.
        if (source.ProfileHistoryItem?.Type == "MulticastAnnouncement")
        {
            return false;
        }

        return base.CanCreateProfileHistoryText(source);
    }

    protected override string GetSimpleTextTemplate(
        NoteStickerSource<SendToApprovementDocumentCommand> source,
        ProfileHistoryItem profileHistoryItem)
    {
        var profile = source.HistoryItem.Profile;
        var lastName = Language
            .Declension
            .LastNameWithInitials(
                profile.RealEmployee,
                DeclensionCase.Genitive);
        // A receiver owning a started approvement slot gets "received for approvement from" with
        // the name in genitive case. Other receivers get the "sent for approvement" template.
        var approvers = source
            .Command
            .StartedApprovementSlots
            .Any(x => x.Owner == source.Receiver.Appointment);

        return approvers
            ? $"Документ поступил на согласование от {lastName}"
            : "[author] отправил[ending] документ на согласование";
    }

    protected override string GetTextTemplate(
        NoteStickerSource<SendToApprovementDocumentCommand> source)
    {
        // Any receiver profile that is not Common gets the fixed "Document created by you." text.
        // Common profiles get "created by" with the name in instrumental case.
        if (source.Receiver.Type != ProfileType.Common)
        {
            return "Документ создан вами.";
        }

        var profile = source.HistoryItem.Profile;
        var lastName = Language
            .Declension
            .LastNameWithInitials(
                profile.RealEmployee,
                DeclensionCase.Instrumental);
        return $"Документ создан {lastName}";
    }
}

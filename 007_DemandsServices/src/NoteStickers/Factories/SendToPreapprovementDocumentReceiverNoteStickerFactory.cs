/*
 * Builds note stickers for the receivers of a preapprovement request. A sticker is made only for a
 * receiver whose appointment owns a slot the command added, and the profile-history text follows
 * the same test. The text names the sender's appointment employee in genitive case.
 */
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;
using Demands.Services.LanguageUtils.Declensions;
using Demands.Services.LanguageUtils;

namespace Demands.Services.NoteStickers.Factories;

public class SendToPreapprovementDocumentReceiverNoteStickerFactory:
    NoteStickerFactory<SendToPreapprovementDocumentCommand>
{
    protected override bool CanCreate(
        NoteStickerSource<SendToPreapprovementDocumentCommand> source)
    {
        return source
            .Command
            .AddedPreapprovementSlots
            .Any(x => x.Owner == source.Receiver.Appointment);
    }

    protected override bool CanCreateProfileHistoryText(
        NoteStickerSource<SendToPreapprovementDocumentCommand> source) =>
        CanCreate(source);

    protected override string GetTextTemplate(
        NoteStickerSource<SendToPreapprovementDocumentCommand> source) 
        => $"Документ поступил на предварительное согласование от {Language
            .Declension
            .LastNameWithInitials(
                source.HistoryItem.Profile.Appointment.Employee,
                DeclensionCase.Genitive)}";

    /// <summary>
    /// Takes the comment of the first slot the receiver owns. If there is no such slot, or its
    /// comment is null, the result is an empty string.
    /// </summary>
    protected override string GetRemark(
        NoteStickerSource<SendToPreapprovementDocumentCommand> source) =>
        source
            .Command
            .AddedPreapprovementSlots
            .FirstOrDefault(x => x.Owner == source.Receiver.Appointment)
            ?.Comment ?? string.Empty;
}

/*
 * Builds the sender's own note sticker for a preapprovement request. It is made only when the
 * receiver's appointment is the author's, and the profile-history text follows the same test. The
 * remark comes from a slot owned by that same appointment.
 */
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.NoteStickers.Factories;

public class SendToPreapprovementDocumentSenderNoteStickerFactory:
    NoteStickerFactory<SendToPreapprovementDocumentCommand>
{
    protected override bool CanCreate(
        NoteStickerSource<SendToPreapprovementDocumentCommand> source) =>
        source.HistoryItem.Profile.Appointment == source.Receiver.Appointment;

    protected override bool CanCreateProfileHistoryText(
        NoteStickerSource<SendToPreapprovementDocumentCommand> source) =>
        CanCreate(source);

    protected override string GetTextTemplate(
        NoteStickerSource<SendToPreapprovementDocumentCommand> source) =>
        "[author] отправил[ending] документ на предварительное согласование.";

    /// <summary>
    /// SingleOrDefault throws InvalidOperationException if the receiver owns more than one added
    /// slot. No slot, or a null comment, gives an empty string.
    /// </summary>
    protected override string GetRemark(
        NoteStickerSource<SendToPreapprovementDocumentCommand> source) 
        => source.Command.AddedPreapprovementSlots
               .SingleOrDefault(x => x.Owner == source.Receiver.Appointment)
               ?.Comment 
           ?? string.Empty;
}

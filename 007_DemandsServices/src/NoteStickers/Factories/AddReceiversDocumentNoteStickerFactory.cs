/*
 * Never appears in document history. The profile-history text is produced only when the receiver's
 * appointment is the one that performed the command. The fixed text uses [author] and [ending]
 * placeholders, which ProcessHistoryTemplate fills.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;

namespace Demands.Services.NoteStickers.Factories;

/// <summary>
/// Фабрика заметки истории для команды AddReceiversDocumentCommand.
/// </summary>
public class AddReceiversDocumentNoteStickerFactory : NoteStickerFactory<AddReceiversDocumentCommand>
{
    protected override bool CanCreate(NoteStickerSource<AddReceiversDocumentCommand> source)
    {
        return false;
    }

    protected override bool CanCreateProfileHistoryText(NoteStickerSource<AddReceiversDocumentCommand> source)
    {
        // Other receivers of the added-receivers event get no profile-history text.
        return source.HistoryItem.Profile.Appointment == source.Receiver.Appointment;
    }

    protected override string GetTextTemplate(NoteStickerSource<AddReceiversDocumentCommand> source)
        => "[author] добавил[ending] получателя в документ.";
}

using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.NoteStickers.Factories;

/// <summary>
/// Builds the note sent to the responsibles of the implementation slots a command has just
/// started.
/// </summary>
public class StartImplementationDocumentNoteStickerFactory : NoteStickerFactory<IStartImplementationCommand>
{
    protected override bool CanCreate(NoteStickerSource<IStartImplementationCommand> source)
    {
        return source.Command.StartedImplementationSlots.Any(x => x.Owner == source.Receiver.Appointment);
    }

    /// <summary>
    /// History text only for the items the start of implementation gave its responsibles.
    /// </summary>
    protected override bool CanCreateProfileHistoryText(NoteStickerSource<IStartImplementationCommand> source)
    {
        return source.ProfileHistoryItem.Type == ProfileHistoryItemType.StartImplementationCommand;
    }

    /// <summary>
    /// The owner of a started slot, the only receiver CanCreate gives the note, is addressed
    /// personally; any other receiver of the history text gets the general one.
    /// </summary>
    protected override string GetTextTemplate(NoteStickerSource<IStartImplementationCommand> source)
    {
        if (source.Command.StartedImplementationSlots.Any(x => x.Owner == source.Receiver.Appointment))
            return "[author] направил[ending] вам документ на исполнение";

        return "Документ поступил на исполнение";
    }
}

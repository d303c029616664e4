/*
 * Builds note stickers for changing a document's controllers. The sticker goes to the receiver of
 * the command's delegation, to owners of added or removed seats, and to the author.
 * Profile-history text is always allowed. The wording depends on the new controllers: none, one
 * that includes the receiver, exactly one, or several.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Services.NoteStickers.Factories;

public class SetControllersDocumentNoteStickerFactory:
    NoteStickerFactory<SetControllersDocumentCommand>
{
    protected override bool CanCreate(
        NoteStickerSource<SetControllersDocumentCommand> source)
    {
        // HistoryItem.Command may be null, and then only the seat and author test applies.
        var delegationReceiver = source.HistoryItem.Command?.CommandDelegation;
        if (delegationReceiver != null
            && delegationReceiver.ReceiverProfile.Appointment ==
            source.Receiver.Appointment)
        {
            return true;
        }

        // Union drops duplicates, and adding the author's appointment guarantees the author a
        // sticker.
        return source.Command.NewSeats
            .Union(source.Command.RemovedSeats)
            .Select(x => x.Owner)
            .Union(new [] { source.HistoryItem.Profile.Appointment})
            .Any(x => x == source.Receiver.Appointment);
    }

    protected override bool CanCreateProfileHistoryText(
        NoteStickerSource<SetControllersDocumentCommand> source) => true;

    protected override string GetTextTemplate(
        NoteStickerSource<SetControllersDocumentCommand> source)
    {
        var controllers = source
            .Command
            .NewSeats
            .Select(x => x.Owner.Employee)
            .ToArray();
        var receiver = source.Receiver;

        // With no new seats the text says the author took the document under control themself.
        if (controllers.Length == 0)
        {
            return ProcessTemplate(
                "[0] забрал[e0] документ себе на контроль",
                source);
        }

        // A receiver among the controllers gets "instructed you to control", whatever the count.
        // Otherwise one controller, or the whole array, goes to ProcessTemplate as arguments.
        if (controllers.Any(x => x == receiver.Employee))
        {
            return ProcessTemplate(
                "[0] поручил[e0] вам контролировать документ",
                source);
        }

        if (controllers.Length == 1)
        {
            return ProcessTemplate(
                "[0] поручил[e0] контролировать документ [1:d]",
                source,
                controllers);
        }

        return ProcessTemplate(
            "[0] поручил[e0] контролировать документ [1-:d]",
            source,
            controllers);
    }
}

/*
 * Builds the history note for an accepted deadline postponement. The note shows for a receiver who
 * holds a control seat on the command's implementation slot or who is a member of the
 * postponement. The text names the postponement initiator and the new deadline, and the command
 * comment becomes the remark.
 */
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;
using Demands.Services.Extensions;

namespace Demands.Services.NoteStickers.Factories;

/// <summary>
/// Фабрика заметок истории документа для команды AcceptDeadlinePostponementDocumentCommand.
/// </summary>
public class AcceptDeadlinePostponementNoteStickerFactory : NoteStickerFactory<AcceptDeadlinePostponementDocumentCommand>
{
    protected override bool CanCreate(NoteStickerSource<AcceptDeadlinePostponementDocumentCommand> source)
    {
        // The control-seat check runs only when the command has an implementation slot; without
        // one, visibility depends only on postponement membership.
        var hasSeat = source.Command.ImplementationSlot != null && source.Document.HasControlSeat(source.Receiver.Appointment, source.Command.ImplementationSlot);
        // A postponement on the delegation takes priority over the one on the slot, the same order
        // GetImplementationTask uses.
        var deadlinePostponement = source.Command.ImplementationDelegation?.DeadlinePostponement ?? source.Command.ImplementationSlot?.DeadlinePostponement;
        return hasSeat || deadlinePostponement.HasMember(source.Receiver.Appointment);
    }

    protected override string GetTextTemplate(NoteStickerSource<AcceptDeadlinePostponementDocumentCommand> source)
    {
        // A null NewDeadline puts nothing into the interpolated text after "на".
        var deadline = GetImplementationTask(source.Command).DeadlinePostponement.NewDeadline?.ToString("dd.MM.yyyy");
        var deadlinePostponement = source.Command.ImplementationDelegation?.DeadlinePostponement ?? source.Command.ImplementationSlot?.DeadlinePostponement;
        // ProcessTemplate puts the history item's profile at [0], so the initiator passed here
        // becomes actor [1].
        return ProcessTemplate($"[0] одобрил[e0] [1:d] перенос срока на {deadline}", source, deadlinePostponement.Initiator);
    }

    protected override string GetRemark(NoteStickerSource<AcceptDeadlinePostponementDocumentCommand> source) => source.Command.Comment;

    /// <summary>
    /// The cast gives both operands of ?? the common interface type; the delegation wins whenever
    /// it is present.
    /// </summary>
    private static IImplementationTask GetImplementationTask(AcceptDeadlinePostponementDocumentCommand args)
        => args.ImplementationDelegation ?? (IImplementationTask)args.ImplementationSlot;
}

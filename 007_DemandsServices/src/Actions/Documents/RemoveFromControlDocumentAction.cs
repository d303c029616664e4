/*
 * Takes the current appointment's control seat off the document's Control list and records the
 * removed seat on the command's RemovedControlSeat, so it remains available after Execute.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;

namespace Demands.Services.Actions.Documents
{
    public sealed class RemoveFromControlDocumentAction : RemoveFromControlDocumentAction<Document> { }

    public abstract class RemoveFromControlDocumentAction<TDocument> : DocumentAction<RemoveFromControlDocumentCommand, TDocument>
        where TDocument : Document
    {
        protected override void Execute(RemoveFromControlDocumentCommand args, TDocument document)
        {
            var seat = args.Document.GetControlSeat(args.Profile.Appointment);
            args.Document.Control.Remove(seat);
            args.RemovedControlSeat = seat;
        }
    }
}

/*
 * Tells members of the slot, and holders of a control seat over it, that the author refused the
 * work on the document. The command comment becomes the remark.
 */
using System;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;

namespace Demands.Services.NoteStickers.Factories
{
    public class RefuseToImplementDocumentNoteStickerFactory : NoteStickerFactory<RefuseToImplementDocumentCommand>
    {
        protected override Boolean CanCreate(NoteStickerSource<RefuseToImplementDocumentCommand> source)
        {
            // The control seat is looked up on the document for this slot, so a receiver who
            // controls only other slots does not qualify.
            return source.Command.Slot.HasMember(source.Receiver.Appointment) || source.Document.HasControlSeat(source.Receiver.Appointment, source.Command.Slot);
        }

        protected override String GetTextTemplate(NoteStickerSource<RefuseToImplementDocumentCommand> source)
        {
            return "[author] отказал[ending2] от выполнения работ по документу.";
        }

        protected override string GetRemark(NoteStickerSource<RefuseToImplementDocumentCommand> source)
        {
            return source.Command.Comment;
        }
    }
}

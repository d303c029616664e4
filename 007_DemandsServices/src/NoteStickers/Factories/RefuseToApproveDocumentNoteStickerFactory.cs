/*
 * Tells members of the command's slot that the author refused to review the document, with the
 * comment as the remark.
 */
using System;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;

namespace Demands.Services.NoteStickers.Factories
{
    public class RefuseToApproveDocumentNoteStickerFactory : NoteStickerFactory<RefuseToApproveDocumentCommand>
    {
        protected override Boolean CanCreate(NoteStickerSource<RefuseToApproveDocumentCommand> source)
        {
            // Only slot membership counts. A control seat over the slot does not qualify a
            // receiver here, unlike in the implementation refusals.
            return source.Command.Slot.HasMember(source.Receiver.Appointment);
        }

        protected override String GetTextTemplate(NoteStickerSource<RefuseToApproveDocumentCommand> source)
        {
            return "[author] отказал[ending2] рассматривать документ.";
        }
        
        protected override string GetRemark(NoteStickerSource<RefuseToApproveDocumentCommand> source)
        {
            return source.Command.Comment;
        }

    }
}

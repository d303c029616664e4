/*
 * Works like RefuseToImplementDocumentNoteStickerFactory, but for the responsibility form of the
 * command. The receiver test, the text and the remark all match that factory.
 */
using System;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;

namespace Demands.Services.NoteStickers.Factories
{
    public class RefuseToImplementResponsibilityDocumentNoteStickerFactory : NoteStickerFactory<RefuseToImplementResponsibilityDocumentCommand>
    {
        protected override Boolean CanCreate(NoteStickerSource<RefuseToImplementResponsibilityDocumentCommand> source)
        {
            // A receiver qualifies as a member of the command's slot, or as the holder of a
            // control seat on the document over that slot.
            return source.Command.Slot.HasMember(source.Receiver.Appointment) || source.Document.HasControlSeat(source.Receiver.Appointment, source.Command.Slot);
        }

        protected override String GetTextTemplate(NoteStickerSource<RefuseToImplementResponsibilityDocumentCommand> source)
        {
            // This text is the same as the plain refusal's, so a reader cannot tell the two
            // commands apart from the sticker text alone.
            return "[author] отказал[ending2] от выполнения работ по документу.";
        }

        protected override string GetRemark(NoteStickerSource<RefuseToImplementResponsibilityDocumentCommand> source)
        {
            return source.Command.Comment;
        }
    }
}

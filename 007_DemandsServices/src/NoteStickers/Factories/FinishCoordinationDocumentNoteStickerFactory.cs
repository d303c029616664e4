/*
 * Tells the owner of the coordination slot that the document was registered, with the command
 * comment as the remark. Other receivers, including slot members who are not the owner, fail
 * CanCreate.
 */
using System;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.NoteStickers.Factories
{
    public class FinishCoordinationDocumentNoteStickerFactory : NoteStickerFactory<FinishCoordinationDocumentCommand>
    {
        protected override Boolean CanCreate(NoteStickerSource<FinishCoordinationDocumentCommand> source)
        {
            return source.Command.Slot.Owner == source.Receiver.Appointment;
        }

        protected override String GetTextTemplate(NoteStickerSource<FinishCoordinationDocumentCommand> source)
        {
            return "[author] зарегистрировал[ending] документ.";
        }
        
        protected override string GetRemark(NoteStickerSource<FinishCoordinationDocumentCommand> source)
        {
            return source.Command.Comment;
        }
    }
}

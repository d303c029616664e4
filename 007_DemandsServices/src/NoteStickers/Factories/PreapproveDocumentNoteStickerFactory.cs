/*
 * Tells members of the preapproval slot that the author preapproved the document, with the command
 * comment as the remark.
 */
using System;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;

namespace Demands.Services.NoteStickers.Factories
{
    public class PreapproveDocumentNoteStickerFactory : NoteStickerFactory<PreapproveDocumentCommand>
    {
        protected override Boolean CanCreate(NoteStickerSource<PreapproveDocumentCommand> source)
        {
            // Only membership counts here. Control seats on the document are not checked, unlike
            // in the implementation refusals.
            return source.Command.PreapprovementSlot.HasMember(source.Receiver.Appointment);
        }

        protected override String GetTextTemplate(NoteStickerSource<PreapproveDocumentCommand> source)
        {
            return $"[author] предварительно согласовал[ending] документ.";
        }
        
        protected override string GetRemark(NoteStickerSource<PreapproveDocumentCommand> source)
        {
            return source.Command.Comment;
        }
    }
}

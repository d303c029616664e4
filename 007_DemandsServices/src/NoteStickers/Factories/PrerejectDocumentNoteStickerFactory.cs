/*
 * Works like the preapproval factory, but for objections. Members of the preapproval slot are told
 * that the author objected, with the command comment as the remark.
 */
using System;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;

namespace Demands.Services.NoteStickers.Factories
{
    public class PrerejectDocumentNoteStickerFactory : NoteStickerFactory<PrerejectDocumentCommand>
    {
        protected override Boolean CanCreate(NoteStickerSource<PrerejectDocumentCommand> source)
        {
            // Same membership test as PreapproveDocumentNoteStickerFactory, so an objection
            // reaches the same receivers a preapproval would.
            return source.Command.PreapprovementSlot.HasMember(source.Receiver.Appointment);
        }

        protected override String GetTextTemplate(NoteStickerSource<PrerejectDocumentCommand> source)
        {
            return "[author] возразил[ending].";
        }
        
        protected override string GetRemark(NoteStickerSource<PrerejectDocumentCommand> source)
        {
            return source.Command.Comment;
        }
    }
}

/*
 * Builds note stickers for assigning responsible people, made only for the receiver who signs the
 * new delegation; a null NewDelegation means no sticker. The detailed text tells that receiver
 * they were made responsible, while the simple text only says responsible people were assigned.
 * The remark is the command's comment.
 */
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.NoteStickers.Factories;

public class SetResponsibleDemandResponsibleNoteStickerFactory: 
    NoteStickerFactory<SetResponsibleDocumentCommand>
{
    protected override bool CanCreate(
        NoteStickerSource<SetResponsibleDocumentCommand> source)
    {
        var command = source.Command;
        return command.NewDelegation != null
               && command.NewDelegation.Signer == source.Receiver.Appointment;
    }

    protected override string GetSimpleTextTemplate(
        NoteStickerSource<SetResponsibleDocumentCommand> source,
        Core.Model.ProfileHistoryItem? profileHistoryItem) => 
        "[author] назначил[ending] ответственных."; 

    protected override string GetTextTemplate(
        NoteStickerSource<SetResponsibleDocumentCommand> source) =>
        "[author] назначил[ending] вас ответственным."; 

    protected override string GetRemark(
        NoteStickerSource<SetResponsibleDocumentCommand> source) =>
        source.Command.Comment; 
}

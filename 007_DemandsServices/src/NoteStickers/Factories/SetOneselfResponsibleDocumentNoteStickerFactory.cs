/*
 * Builds note stickers for a user taking responsibility under a granter delegation. They go to the
 * receiver whose appointment Id matches the delegation's granter, or to a receiver with any holder
 * signing that delegation. The remark is the new delegation's comment.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Extensions;

namespace Demands.Services.NoteStickers.Factories;

public class SetOneselfResponsibleDocumentNoteStickerFactory: 
    NoteStickerFactory<SetOneselfResponsibleDocumentCommand>
{
    protected override bool CanCreate(
        NoteStickerSource<SetOneselfResponsibleDocumentCommand> source)
    {
        var receiver = source.Receiver;
        var granter = source.Command.GranterDelegation;
        return granter.Granter.Id == receiver.Appointment.Id
               || granter.HasAnySigner(receiver.GetHolders());
    }

    protected override string GetTextTemplate(
        NoteStickerSource<SetOneselfResponsibleDocumentCommand> source) =>
       "[author] взял[ending] документ на исполнение."; 

    protected override string GetRemark(
        NoteStickerSource<SetOneselfResponsibleDocumentCommand> source) =>
        source.Command.NewDelegation.Comment;
}

/*
 * Builds the note for returning a document to registration, shown only to the owner of the
 * command's slot. The text names only the author, and the comment becomes the remark.
 */
using System;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;

namespace Demands.Services.NoteStickers.Factories;

/// <summary>
/// Фабрика заметок истории документа для команды BackToCoordinationDocumentCommand.
/// </summary>
public class BackToCoordinationDocumentNoteStickerFactory : NoteStickerFactory<BackToCoordinationDocumentCommand>
{
    protected override bool CanCreate(NoteStickerSource<BackToCoordinationDocumentCommand> source)
    {
        return source.Command.Slot.Owner == source.Receiver.Appointment;
    }

    protected override string GetTextTemplate(NoteStickerSource<BackToCoordinationDocumentCommand> source)
        => ProcessTemplate("[0] вернул[e0:2] к регистрации документа.", source, Array.Empty<Entity>());

    protected override string GetRemark(NoteStickerSource<BackToCoordinationDocumentCommand> source) => source.Command.Comment;
}

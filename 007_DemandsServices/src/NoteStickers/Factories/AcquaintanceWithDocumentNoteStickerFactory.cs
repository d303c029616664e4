/*
 * Builds the acquaintance note, shown only to the owner of the command's slot. The text names only
 * the author, and the command comment becomes the remark.
 */
using System;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;

namespace Demands.Services.NoteStickers.Factories;

/// <summary>
/// Фабрика заметок истории документа для команды AcquaintanceWithDocumentCommand.
/// </summary>
public class AcquaintanceWithDocumentNoteStickerFactory : NoteStickerFactory<AcquaintanceWithDocumentCommand>
{
    protected override bool CanCreate(NoteStickerSource<AcquaintanceWithDocumentCommand> source)
    {
        return source.Command.Slot.Owner == source.Receiver.Appointment;
    }

    protected override string GetTextTemplate(NoteStickerSource<AcquaintanceWithDocumentCommand> source)
        => ProcessTemplate("[0] ознакомил[e0:2] с документом.", source, Array.Empty<Core.Model.Entity>());

    protected override string GetRemark(NoteStickerSource<AcquaintanceWithDocumentCommand> source) => source.Command.Comment;
}

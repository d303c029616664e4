/*
 * Builds the note for added attachments. It is shown to members of any started implementation slot
 * and to the appointment that performed the command. The text is declined by the number of
 * attachments.
 */
using System;
using System.Linq;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;

namespace Demands.Services.NoteStickers.Factories;

/// <summary>
/// Фабрика заметки истории для команды AddAttachmentsDocumentCommand.
/// </summary>
public class AddAttachmentsDocumentNoteStickerFactory : NoteStickerFactory<AddAttachmentsDocumentCommand>
{
    protected override bool CanCreate(NoteStickerSource<AddAttachmentsDocumentCommand> source)
    {
        // Implementation members see the note whoever added the files; anyone else sees it only
        // for their own action.
        if (source.Document.StartedImplementation().Any(x => x.HasMember(source.Receiver.Appointment)))
            return true;

        return source.HistoryItem.Profile.Appointment == source.Receiver.Appointment;
    }

    /// <summary>
    /// Возвращает шаблон текста заметки.
    /// </summary>
    protected override string GetTextTemplate(NoteStickerSource<AddAttachmentsDocumentCommand> source)
    {
        // Exactly one attachment gives the bare word. Any other count goes through ToQuantity with
        // the one, few and many forms.
        var declension = source.Command.Attachments.Count == 1
            ? "вложение"
            : source.Command.Attachments.Count.ToQuantity("вложение", "вложения", "вложений");
        return ProcessTemplate($"[0] добавил[e0] {declension}.", source, Array.Empty<Core.Model.Entity>());
    }
}

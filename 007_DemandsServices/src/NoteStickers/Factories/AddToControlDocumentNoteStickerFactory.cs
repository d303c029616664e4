/*
 * CanCreate is always false, so no document-history note is made. Profile-history text uses the
 * base filter, which accepts any item with this command type, and reaches this fixed template
 * through the default GetSimpleTextTemplate.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;

namespace Demands.Services.NoteStickers.Factories;

/// <summary>
/// Фабрика заметок истории документа для команды AddToControlDocumentCommand.
/// </summary>
public class AddToControlDocumentNoteStickerFactory : NoteStickerFactory<AddToControlDocumentCommand>
{
    protected override bool CanCreate(NoteStickerSource<AddToControlDocumentCommand> source)
    {
        return false;
    }

    protected override string GetTextTemplate(NoteStickerSource<AddToControlDocumentCommand> source)
        => "[author] начал[ending] отслеживать документ.";
}

/*
 * Gives the two texts for a document resent to approvement. The simple variant names the author
 * through the [author] and [ending] markers, while the main template is a fixed impersonal
 * sentence with no markers.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.NoteStickers.Factories
{
    public class ResendToApprovementDocumentNoteStickerFactory : NoteStickerFactory<ResendToApprovementDocumentCommand>
    {
        protected override string GetSimpleTextTemplate(
            NoteStickerSource<ResendToApprovementDocumentCommand> source,
            ProfileHistoryItem profileHistoryItem)
        {
            // Has no trailing period, unlike the main template.
            return "[author] отправил[ending] документ на повторное согласование";
        }

        protected override string GetTextTemplate(NoteStickerSource<ResendToApprovementDocumentCommand> source)
        {
            return "Документ был отправлен на повторное согласование.";
        }
    }
}

/*
 * Builds note stickers for sending a document to registration. A sticker is made only when the
 * receiver's appointment Id equals the coordinator's. The detailed text names the sender in
 * genitive case.
 */
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Services.LanguageUtils;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Services.NoteStickers.Factories
{
	public class SendToCoordinationDocumentNoteStickerFactory : 
        NoteStickerFactory<SendToCoordinationDocumentCommand>
	{
        protected override bool CanCreate(
            NoteStickerSource<SendToCoordinationDocumentCommand> source) =>
            source.Command.Coordinator.Id == source.Receiver.Appointment.Id;

        protected override string GetSimpleTextTemplate(
            NoteStickerSource<SendToCoordinationDocumentCommand> source,
            Core.Model.ProfileHistoryItem? profileHistoryItem)
        {
            // Adds " вам" ("to you") only for the coordinator. The leading space keeps the words
            // apart, and the empty branch reads "sent the document for registration."
            var forReceiver = source.Command.Coordinator.Id !=
                              source.Receiver.Appointment.Id
                ? string.Empty
                : " вам";
            return $"[author] отправил[ending]{forReceiver} документ на регистрацию.";
        }

        /// <summary>
        /// Takes the name from the author's appointment employee, not from the profile's
        /// RealEmployee as the approvement factory does.
        /// </summary>
        protected override string GetTextTemplate(
            NoteStickerSource<SendToCoordinationDocumentCommand> source) =>
            $"Документ поступил на регистрацию от {Language
                .Declension
                .LastNameWithInitials(
                    source.HistoryItem.Profile.Appointment.Employee,
                    DeclensionCase.Genitive)}";
    }
}

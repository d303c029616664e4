/*
 * Builds the granter's texts for escalating a document review. Both the sticker and the history
 * text go only to the granter of the new delegation, and the text names the new signer.
 */
using System;
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Services.NoteStickers.Factories
{
    public class EscalateSignDocumentGranterNoteStickerFactory : NoteStickerFactory<EscalateSignDocumentCommand>
    {
        protected override Boolean CanCreate(NoteStickerSource<EscalateSignDocumentCommand> source)
        {
            // The granter's view goes to the granter; the new signer is served by the signer
            // factory.
            return source.Command.NewDelegation.Granter == source.Receiver.Appointment;
        }
        
        protected override bool CanCreateProfileHistoryText(NoteStickerSource<EscalateSignDocumentCommand> source)
        {
            // Same test as CanCreate. The signer factory makes the opposite test for history text,
            // so the two never both write it for one receiver.
            return source.Command.NewDelegation.Granter == source.Receiver.Appointment;
        }
        
        protected override String GetTextTemplate(NoteStickerSource<EscalateSignDocumentCommand> source)
        {
            // Uses the dative case because the signer is the one the review is escalated to.
            var lastNameWithInitials = Demands.Services.LanguageUtils.Language.Declension.LastNameWithInitials(source.Command.Signer.Employee, DeclensionCase.Dative);

            return $"[author] эскалировал[ending] рассмотрение документа {lastNameWithInitials}";
        }

        protected override string GetRemark(NoteStickerSource<EscalateSignDocumentCommand> source)
        {
            return source.Command.Comment;
        }
    }
}

/*
 * Builds the new signer's texts for escalating a document review, in the same way as the
 * delegation signer factory. The sticker goes to the new signer. History text goes to every
 * receiver except the granter.
 */
using System;
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Services.NoteStickers.Factories
{
    public class EscalateSignDocumentSignerNoteStickerFactory : NoteStickerFactory<EscalateSignDocumentCommand>
    {
        protected override Boolean CanCreate(NoteStickerSource<EscalateSignDocumentCommand> source)
        {
            return source.Command.NewDelegation.Signer == source.Receiver.Appointment;
        }
        
        protected override bool CanCreateProfileHistoryText(NoteStickerSource<EscalateSignDocumentCommand> source)
        {
            // The granter is left out here because the granter factory writes his history text.
            return source.Command.NewDelegation.Granter != source.Receiver.Appointment;
        }

        protected override String GetSimpleTextTemplate(NoteStickerSource<EscalateSignDocumentCommand> source, Demands.Core.Model.ProfileHistoryItem profileHistoryItem)
        {
            // When the receiver is the command's signer, the text addresses him as "вам". Any
            // other receiver sees the signer's name in the dative.
            var lastNameWithInitials = source.Command.Signer != source.Receiver.Appointment
                ? Demands.Services.LanguageUtils.Language.Declension.LastNameWithInitials(source.Command.Signer.Employee, DeclensionCase.Dative)
                : "вам";

            return $"[author] эскалировал[ending] {lastNameWithInitials} рассмотрение документа.";
        }

        protected override String GetTextTemplate(NoteStickerSource<EscalateSignDocumentCommand> source)
        {
            // Always in the second person, since CanCreate admits only the new signer.
            return $"[author] эскалировал[ending] вам рассмотрение документа.";
        }

        protected override string GetRemark(NoteStickerSource<EscalateSignDocumentCommand> source)
        {
            return source.Command.Comment;
        }
    }
}

/*
 * Builds the new signer's texts for a delegated document review. The sticker goes only to the new
 * signer. History text goes to every receiver except the granter, whose text comes from the
 * granter factory in DelegateSignDocumentGranterNoteStickerFactory.
 */
using System;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.LanguageUtils;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Services.NoteStickers.Factories
{
    public class DelegateSignDocumentSignerNoteStickerFactory : NoteStickerFactory<DelegateSignDocumentCommand>
    {
        protected override Boolean CanCreate(NoteStickerSource<DelegateSignDocumentCommand> source)
        {
            return source.Command.NewDelegation.Signer == source.Receiver.Appointment;
        }
        
        protected override bool CanCreateProfileHistoryText(NoteStickerSource<DelegateSignDocumentCommand> source)
        {
            return source.Command.NewDelegation.Granter != source.Receiver.Appointment;
        }

        protected override String GetSimpleTextTemplate(NoteStickerSource<DelegateSignDocumentCommand> source, ProfileHistoryItem profileHistoryItem)
        {
            // Compares Command.Signer, not NewDelegation.Signer, with the receiver. On a match the
            // text says "вам" (to you). Otherwise, for example another receiver reading the
            // history, it names the signer in the dative.
            var lastNameWithInitials = source.Command.Signer != source.Receiver.Appointment
                ? Language.Declension.LastNameWithInitials(source.Command.Signer.Employee, DeclensionCase.Dative)
                : "вам";

            return $"[author] делегировал[ending] {lastNameWithInitials} рассмотрение документа.";
        }

        protected override String GetTextTemplate(NoteStickerSource<DelegateSignDocumentCommand> source)
        {
            // Always in the second person, since CanCreate admits only the new signer.
            return $"[author] делегировал[ending] вам рассмотрение документа.";
        }

        protected override string GetRemark(NoteStickerSource<DelegateSignDocumentCommand> source)
        {
            return source.Command.Comment;
        }
    }
}

/*
 * Builds note-sticker texts for two document commands: returning a document to execution, and the
 * granter's side of delegating its review. Each class overrides factory hooks in the same way: it
 * tests how the receiver's appointment relates to the command, picks a text template, and gives
 * the command comment as the remark. The delegation class works as a pair with
 * DelegateSignDocumentSignerNoteStickerFactory, because their profile-history tests are opposite
 * comparisons of the granter with the receiver.
 */
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.Services.LanguageUtils;
using Demands.Services.LanguageUtils.Declensions;
using System;
using System.Linq;

namespace Demands.Services.NoteStickers.Factories
{
    public class BackToWorkDocumentNoteSticker : NoteStickerFactory<BackToWorkDocumentCommand>
    {
        protected override bool CanCreate(NoteStickerSource<BackToWorkDocumentCommand> source)
        {
            var receiver = source.Receiver.Appointment;

            // True when the receiver is a member of, or holds a control seat over, any revoked
            // slot or the command's current slot. With no revoked slots, only the current slot
            // decides.
            return source.Command.RevokedSlots.Any(x => x.HasMember(receiver) || source.Document.HasControlSeat(receiver, x)) 
                || source.Command.Slot.HasMember(receiver) || source.Document.HasControlSeat(receiver, source.Command.Slot);
        }

        protected override String GetTextTemplate(NoteStickerSource<BackToWorkDocumentCommand> source)
        {
            return ProcessTemplate("[author] вернул[ending2] к исполнению документа.", source);
        }

        /// <summary>
        /// Gives the same text as GetTextTemplate and does not use the history item argument.
        /// </summary>
        protected override String GetSimpleTextTemplate(NoteStickerSource<BackToWorkDocumentCommand> source, ProfileHistoryItem profileHistoryItem)
        {
            return ProcessTemplate("[author] вернул[ending2] к исполнению документа.", source);
        }

        protected override string GetRemark(NoteStickerSource<BackToWorkDocumentCommand> source)
        {
            return source.Command.Comment;
        }
    }

    public class DelegateSignDocumentGranterNoteStickerFactory : NoteStickerFactory<DelegateSignDocumentCommand>
    {
        protected override Boolean CanCreate(NoteStickerSource<DelegateSignDocumentCommand> source)
        {
            // Only the author of the history item, matched by appointment, passes this test.
            return source.HistoryItem.Profile.Appointment == source.Receiver.Appointment;
        }
        
        protected override bool CanCreateProfileHistoryText(NoteStickerSource<DelegateSignDocumentCommand> source)
        {
            // This is the opposite of the signer factory's history test, which requires the
            // granter not to be the receiver.
            return source.Command.NewDelegation.Granter == source.Receiver.Appointment;
        }
        
        protected override String GetTextTemplate(NoteStickerSource<DelegateSignDocumentCommand> source)
        {
            // The signer is put in the dative case as the one the review was handed to. The
            // placeholders stay in the returned string as written.
            var lastNameWithInitials = Language.Declension.LastNameWithInitials(source.Command.Signer.Employee, DeclensionCase.Dative);
               
            return $"[author] делегировал[ending] рассмотрение документа {lastNameWithInitials}";
        }

        protected override string GetRemark(NoteStickerSource<DelegateSignDocumentCommand> source)
        {
            return source.Command.Comment;
        }
    }
}

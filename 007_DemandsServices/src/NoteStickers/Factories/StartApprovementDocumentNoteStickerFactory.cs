/*
 * Produces the note sticker for a command that starts approval. It is shown only to receivers who
 * are members of one of the started approval slots, and it never gets a profile history text. The
 * full text is chosen by the purpose of the first slot that contains the receiver and names the
 * document's author profile employee.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;
using Demands.Services.LanguageUtils;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Services.NoteStickers.Factories
{
    public class StartApprovementDocumentNoteStickerFactory : NoteStickerFactory<IStartApprovementCommand>
    {
        protected override bool CanCreate(NoteStickerSource<IStartApprovementCommand> source)
        {
            // Any started slot with the receiver's appointment as a member is enough.
            return source.Command.StartedApprovementSlots.Any(x => x.HasMember(source.Receiver.Appointment));
        }
        protected override bool CanCreateProfileHistoryText(NoteStickerSource<IStartApprovementCommand> source)
        {
            return false;
        }

        protected override string GetSimpleTextTemplate(NoteStickerSource<IStartApprovementCommand> source,
            Core.Model.ProfileHistoryItem profileHistoryItem)
        {
            return "[author] отправил[ending] документ на согласование";
            
        }
        protected override string GetTextTemplate(NoteStickerSource<IStartApprovementCommand> source)
        {
            // First throws if no slot contains the receiver; CanCreate is the check that such a
            // slot exists.
            var leadToSlot = source.Command.StartedApprovementSlots.First(x => x.HasMember(source.Receiver.Appointment));
            var author = source.Document.AuthorProfile.Employee;
            // The purpose strings are matched exactly. The three approving purposes share one
            // text, and any other value falls to the default text.
            switch (leadToSlot.Purpose)
            {
                case 
                    "InnerChiefApproving" or 
                    "InnerEmployeeApproving" or 
                    "OuterApproving":
                        return GetInnerOrOuterApprovingTemplate(author);
                case "Ratification":
                    return GetRatificationTemplate(author);
                case "ReceiverApproving":
                    return GetReceiverApprovingTemplate(author);
                default: 
                    return GetDefaultTemplate(author);
            }
        }
        private string GetReceiverApprovingTemplate(Core.Model.Organization.Employee author)
        {
            // Unlike the other three texts, this one puts the author's name in the accusative
            // case.
            var employee = author.LastNameWithInitials(Language.Declension, Core.DeclensionCase.Accusative);
            return $"Документ адресован вам " + employee;
        }
        private string GetInnerOrOuterApprovingTemplate(Core.Model.Organization.Employee author)
        {
            var employee = author.LastNameWithInitials(Language.Declension, Core.DeclensionCase.Nominative);
            return $"Документ поступил на согласование от " + employee;
        }
        private string GetRatificationTemplate(Core.Model.Organization.Employee author)
        {
            var employee = author.LastNameWithInitials(Language.Declension, Core.DeclensionCase.Nominative);
            return $"Документ поступил на утверждение от " + employee;
        }
        private string GetDefaultTemplate(Core.Model.Organization.Employee author)
        {
            var employee = author.LastNameWithInitials(Language.Declension, Core.DeclensionCase.Nominative);
            return $"Документ поступил от " + employee;
        }
    }
}

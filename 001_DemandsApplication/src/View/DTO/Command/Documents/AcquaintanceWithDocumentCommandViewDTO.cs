/*
 * Acquaintance command for a document: the acquaintance slot and comment, plus nested command DTOs
 * for setting responsibles, self-assigning as implementor, sending on for acquaintance and
 * implementing.
 */
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public sealed class AcquaintanceWithDocumentCommandViewDTO : DocumentCommandViewDTO<AcquaintanceWithDocumentCommand>, IHaveComment
    {
        public AcquaintanceSlotViewDTO Slot { get; set; }

        public string Comment { get; set; }

        /// <summary>
        /// None of the nested commands is initialised, so each stays null unless assigned.
        /// </summary>
        public SetResponsiblesDocumentCommandViewDTO SetResponsiblesCommand { get; set; }

        public SetOneselfImplementorDocumentCommandViewDTO SetOneselfImplementorCommand { get; set; }

        public SendToAcquaintanceDocumentCommandViewDTO SendToAcquaintanceCommand { get; set; }

        public ImplementDocumentCommandViewDTO ImplementCommand { get; set; }
    }
}

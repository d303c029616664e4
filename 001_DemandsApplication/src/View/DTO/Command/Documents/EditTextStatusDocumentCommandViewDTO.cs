/*
 * Carries a new free-text status for one implementation slot, for EditTextStatusDocumentCommand,
 * with no defaults or logic.
 */
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public sealed class EditTextStatusDocumentCommandViewDTO : DocumentCommandViewDTO<EditTextStatusDocumentCommand>
    {
        public ImplementationSlotViewDTO Slot { get; set; }
        
        public string TextStatus { get; set; }
    }
}

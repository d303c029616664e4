/*
 * Finishes coordination on one empowerment slot. It carries that slot and a comment through the
 * IHaveComment contract.
 */
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class FinishCoordinationDocumentCommandViewDTO : DocumentCommandViewDTO<FinishCoordinationDocumentCommand>, IHaveComment
    {
        public EmpowermentSlotViewDTO Slot { get; set; }
        
        public string Comment { get; set; }
    }
}

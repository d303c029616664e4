/*
 * Back-to-coordination command carrying the empowerment slot it applies to and a comment.
 */
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class BackToCoordinationDocumentCommandViewDTO : DocumentCommandViewDTO<BackToCoordinationDocumentCommand>, IHaveComment
    {
        public EmpowermentSlotViewDTO Slot { get; set; }

        public string Comment { get; set; }
    }
}

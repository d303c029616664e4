/*
 * Revokes a whole document. Its only field is the comment required by IHaveComment.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public sealed class RevokeDocumentCommandViewDTO : DocumentCommandViewDTO<RevokeDocumentCommand>, IHaveComment
    {
        public string Comment { get; set; }
    }
}

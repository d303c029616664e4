/*
 * Revokes a signature on one approvement slot. Unlike most sibling command DTOs, it carries no
 * comment.
 */
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public sealed class RevokeSignDocumentCommandViewDTO : DocumentCommandViewDTO<RevokeSignDocumentCommand>
    {
        public ApprovementSlotViewDTO Slot { get; set; }
    }
}

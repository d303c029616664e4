/*
 * Gives back a signature on one approvement slot. It carries the slot and a comment exposed
 * through IHaveComment.
 */
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public sealed class GiveBackSignDocumentCommandViewDTO : DocumentCommandViewDTO<GiveBackSignDocumentCommand>, IHaveComment
    {
        public string Comment { get; set; }

        public ApprovementSlotViewDTO Slot { get; set; }
    }
}

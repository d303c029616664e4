/*
 * Adds a preapprovement state, a comment, a nullable ParentId and a nullable ApprovementSlotId to
 * the base slot fields.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Core.Data.DTO.Signatures
{
    public class PreapprovementSlotDataDTO : SignatureSlotDataDTO
    {
        public PreapprovementState PreapprovementState { get; set; }
        public string Comment { get; set; }
        public Guid? ParentId { get; set; }
        public Guid? ApprovementSlotId { get; set; }
    }
}

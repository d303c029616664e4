/*
 * Pairs an attachment with the scratch target it applies to.
 */
using Demands.Core.Model;

namespace Demands.Core.Data.DTO
{
    public class ScratchDataDTO : EntityDataDTO
    {
        public AttachmentDataDTO Attachment { get; set; }

        public ScratchTarget Target { get; set; }
    }
}

/*
 * Preliminary approval slot that can nest under another preliminary approval through Parent and
 * can belong to an approval slot. Both links are also exposed through IReadOnlyPreapprovementSlot
 * as their read-only interface types.
 */
using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Signatures
{
    public class PreapprovementSlot : SignatureSlot, IReadOnlyPreapprovementSlot
    {
        public PreapprovementState PreapprovementState { get; set; }

        public string? Comment { get; internal set; }
        
        /// <summary>
        /// Родительское предварительное согласование.
        /// </summary>
        public PreapprovementSlot? Parent { get; set; }
        IReadOnlyPreapprovementSlot? IReadOnlyPreapprovementSlot.Parent => Parent;

        /// <summary>
        /// Слот согласования.
        /// </summary>
        public ApprovementSlot? ApprovementSlot { get; set; }
        IReadOnlyApprovementSlot? IReadOnlyPreapprovementSlot.ApprovementSlot => ApprovementSlot;
    }
}

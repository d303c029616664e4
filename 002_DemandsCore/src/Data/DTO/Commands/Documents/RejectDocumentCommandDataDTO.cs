/*
 * Carries the data for RejectDocumentCommand: an approvement slot, a scratch list and a comment.
 */
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public sealed class RejectDocumentCommandDataDTO : DocumentCommandDataDTO<RejectDocumentCommand>
    {
        #region " Properties "
        public ApprovementSlotDataDTO Slot { get; set; }
        public ScratchListDataDTO ScratchList { get; set; }
        public string Comment { get; set; }
        #endregion

        /// <summary>
        /// Sets nothing, so all three properties stay null until a caller assigns them.
        /// </summary>
        public RejectDocumentCommandDataDTO() : base() { }

    }

}

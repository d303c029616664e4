/*
 * Carries the data for RevertRefuseToApproveDocumentCommand: an approvement slot and a comment.
 * With no constructor, both are null until set.
 */
using System.Security.Authentication;
using System.Security.Principal;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class RevertRefuseToApproveDocumentCommandDataDTO : DocumentCommandDataDTO<RevertRefuseToApproveDocumentCommand>
    {
        #region " Properties "
        public ApprovementSlotDataDTO Slot { get; set; }
        public string Comment { get; set; }
        #endregion
    }
}

/*
 * Carries the data for RevertAcceptDocumentCommand: an approvement slot and a comment. With no
 * constructor, both are null until set.
 */
using System.ComponentModel.DataAnnotations;
using System.Security.Claims;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using Demands.Common;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class RevertAcceptDocumentCommandDataDTO : DocumentCommandDataDTO<RevertAcceptDocumentCommand>
    {
        #region " Properties "
        public ApprovementSlotDataDTO Slot { get; set; }
        public string Comment { get; set; }
        #endregion
    }

}

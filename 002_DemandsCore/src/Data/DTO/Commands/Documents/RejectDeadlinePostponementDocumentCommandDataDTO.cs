/*
 * Carries the data for RejectDeadlinePostponementDocumentCommand: the implementation slot
 * concerned, an implementation delegation and a comment.
 */
using System.ComponentModel.DataAnnotations;
using System.Security.Claims;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using Demands.Common;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class RejectDeadlinePostponementDocumentCommandDataDTO : DocumentCommandDataDTO<RejectDeadlinePostponementDocumentCommand>
    {
        #region " Properties "
        public ImplementationSlotDataDTO ImplementationSlot { get; set; }

        //null-представитель
        public ImplementationDelegationDataDTO ImplementationDelegation { get; set; }

        public string Comment { get; set; }
        #endregion

        /// <summary>
        /// Sets nothing, so the slot, the delegation and the comment all stay null until a caller
        /// assigns them.
        /// </summary>
        public RejectDeadlinePostponementDocumentCommandDataDTO() : base()
        {
        }

    }
}

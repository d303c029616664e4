/*
 * Carries the data for ReturnToWorkResponsibilityDocumentCommand: an implementation slot, a
 * delegation id and a comment.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public sealed class ReturnToWorkResponsibilityDocumentCommandDataDTO : DocumentCommandDataDTO<ReturnToWorkResponsibilityDocumentCommand>
    {
        #region " Properties "

        public ImplementationSlotDataDTO Slot { get; set; }

        /// <summary>
        /// This is a non-nullable Guid, so an unset id reads as Guid.Empty.
        /// </summary>
        public Guid DelegationId { get; set; }

        public string Comment { get; set; }
        #endregion
    }
}

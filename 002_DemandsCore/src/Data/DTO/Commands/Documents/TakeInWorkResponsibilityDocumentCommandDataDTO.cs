/*
 * Carries the data for TakeInWorkResponsibilityDocumentCommand: an implementation slot and a
 * delegation id.
 */
using System;
using System.Security.Authentication;
using System.Security.Principal;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class TakeInWorkResponsibilityDocumentCommandDataDTO : DocumentCommandDataDTO<TakeInWorkResponsibilityDocumentCommand>
    {
        #region " Properties "

        public ImplementationSlotDataDTO Slot { get; set; }

        /// <summary>
        /// This is a non-nullable Guid, so an unset value reads as Guid.Empty.
        /// </summary>
        public Guid DelegationId { get; set; }
        #endregion
    }
}

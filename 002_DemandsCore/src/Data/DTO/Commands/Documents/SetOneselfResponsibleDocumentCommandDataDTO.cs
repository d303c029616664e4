/*
 * Carries the data for SetOneselfResponsibleDocumentCommand: an implementation slot, the granter's
 * delegation, a comment, an optional deadline and the new delegation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using System.Security.Principal;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class SetOneselfResponsibleDocumentCommandDataDTO : DocumentCommandDataDTO<SetOneselfResponsibleDocumentCommand>
    {
        #region " Properties "

        public ImplementationSlotDataDTO Slot { get; set; }

        public ImplementationDelegationDataDTO GranterDelegation { get; set; }

        public string Comment { get; set; }

        /// <summary>
        /// This is nullable, so an unset deadline is null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? Deadline { get; set; }

        public ImplementationDelegationDataDTO NewDelegation { get; set; }
        #endregion
    }

}

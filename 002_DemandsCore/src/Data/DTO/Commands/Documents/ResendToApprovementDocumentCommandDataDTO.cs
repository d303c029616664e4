/*
 * Carries the data for ResendToApprovementDocumentCommand. It lists the approvement slots and the
 * implementation slots that the resend starts.
 */
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Security.Claims;
using System.Security.Principal;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class ResendToApprovementDocumentCommandDataDTO : DocumentCommandDataDTO<ResendToApprovementDocumentCommand>
    {
        #region " Properties "
        public List<ApprovementSlotDataDTO> StartedApprovementSlots { get; set; }

        public List<ImplementationSlotDataDTO> StartedImplementationSlots { get; set; }
        #endregion
        public ResendToApprovementDocumentCommandDataDTO() : base()
        {
            // Both lists are created empty here. A resend that starts no slots therefore still
            // yields two empty lists rather than null, and code reading them can iterate without a
            // null check.
            StartedApprovementSlots = new List<ApprovementSlotDataDTO>();
            StartedImplementationSlots = new List<ImplementationSlotDataDTO>();
        }
    }
}

/*
 * Carries the data for RegisterDocumentCommand, which the generic base fixes as this class's
 * command type. It lists the acquaintance, implementation and approvement slots started by the
 * command.
 */
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Security.Claims;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class RegisterDocumentCommandDataDTO : DocumentCommandDataDTO<RegisterDocumentCommand>
    {

        #region " Properties "
        public List<AcquaintanceSlotDataDTO> StartedAcquaintanceSlots { get; set; }

        public List<ImplementationSlotDataDTO> StartedImplementationSlots { get; set; }

        public List<ApprovementSlotDataDTO> StartedApprovementSlots { get; set; }
        #endregion

        public RegisterDocumentCommandDataDTO() : base()
        {
            // All three lists are created empty, so a command that starts no slots still yields
            // empty lists instead of null. Their public setters can still replace a list with null
            // later.
            StartedApprovementSlots = new List<ApprovementSlotDataDTO>();
            StartedAcquaintanceSlots = new List<AcquaintanceSlotDataDTO>();
            StartedImplementationSlots = new List<ImplementationSlotDataDTO>();
        }
    }
}

/*
 * Carries the data for SaveDocumentCommand. It lists the acquaintance, implementation and
 * approvement slots started by the save, in the same shape as the register command's data.
 */
using System.Collections.Generic;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class SaveDocumentCommandDataDTO : DocumentCommandDataDTO<SaveDocumentCommand>
    {
        #region " Properties "

        public List<AcquaintanceSlotDataDTO> StartedAcquaintanceSlots { get; set; }

        public List<ImplementationSlotDataDTO> StartedImplementationSlots { get; set; }

        public List<ApprovementSlotDataDTO> StartedApprovementSlots { get; set; }
        #endregion
        public SaveDocumentCommandDataDTO() : base()
        {
            // All three lists are created empty, so a save that starts no slots yields empty lists
            // rather than null. Their public setters can still replace a list with null.
            StartedApprovementSlots = new List<ApprovementSlotDataDTO>();
            StartedAcquaintanceSlots = new List<AcquaintanceSlotDataDTO>();
            StartedImplementationSlots = new List<ImplementationSlotDataDTO>();
        }
    }

}

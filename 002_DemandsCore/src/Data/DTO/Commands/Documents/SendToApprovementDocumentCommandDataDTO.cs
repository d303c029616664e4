/*
 * Carries the data for SendToApprovementDocumentCommand: a document number and the approvement and
 * implementation slots started.
 */
using System.Collections.Generic;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class SendToApprovementDocumentCommandDataDTO : DocumentCommandDataDTO<SendToApprovementDocumentCommand>
    {

        #region " Properties "
        /// <summary>
        /// This is a plain string with no initializer, so it is null until a caller assigns it.
        /// </summary>
        public string DocumentNumber { get;set; }
        public List<ApprovementSlotDataDTO> StartedApprovementSlots { get; set; }
        public List<ImplementationSlotDataDTO> StartedImplementationSlots { get; set; }
        #endregion

        public SendToApprovementDocumentCommandDataDTO() : base()
        {
            // Both slot lists start empty, so readers can iterate them without null checks.
            StartedApprovementSlots = new List<ApprovementSlotDataDTO>();
            StartedImplementationSlots = new List<ImplementationSlotDataDTO>();
        }
    }

}

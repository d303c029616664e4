/*
 * Carries the data for SetOneselfImplementorDocumentCommand: a comment, an optional deadline, the
 * new implementation slot and the implementation slots started.
 */
using System.Security.Authentication;
using System.Security.Principal;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using System;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class SetOneselfImplementorDocumentCommandDataDTO : DocumentCommandDataDTO<SetOneselfImplementorDocumentCommand>
    {

        #region " Properties "

        public string Comment { get; set; }

        /// <summary>
        /// This is nullable, so null means no deadline was supplied, as opposed to
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? Deadline { get; set; }

        public ImplementationSlotDataDTO NewImplementationSlot { get; set; }
        public List<ImplementationSlotDataDTO> StartedImplementationSlots { get; set; }
        #endregion
        public SetOneselfImplementorDocumentCommandDataDTO() : base()
        {
            // Only this list is created empty. Comment and NewImplementationSlot stay null until
            // set.
            StartedImplementationSlots = new List<ImplementationSlotDataDTO>();
        }
    }
}

/*
 * Carries the data for VerifyDocumentCommand: a comment, the implementation slots verified and the
 * implementation slots started.
 */
using System.Security.Authentication;
using System.Security.Principal;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public sealed class VerifyDocumentCommandDataDTO : DocumentCommandDataDTO<VerifyDocumentCommand>
    {
        #region " Properties "
        public string Comment { get; set; }

        /// <summary>
        /// Both lists are created empty by initializers, while Comment stays null until set.
        /// </summary>
        public List<ImplementationSlotDataDTO> Slots { get; set; } = new List<ImplementationSlotDataDTO>();

        public List<ImplementationSlotDataDTO> StartedImplementationSlots { get; set; } = new List<ImplementationSlotDataDTO>();
        #endregion
    }
}

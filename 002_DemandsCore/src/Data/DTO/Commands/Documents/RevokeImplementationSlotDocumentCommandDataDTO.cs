/*
 * Carries the data for RevokeImplementationSlotDocumentCommand, which is the single implementation
 * slot concerned. With no constructor, it is null until set.
 */
using System.Security.Authentication;
using System.Security.Principal;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class RevokeImplementationSlotDocumentCommandDataDTO : DocumentCommandDataDTO<RevokeImplementationSlotDocumentCommand>
    {
        #region " Properties "

        public ImplementationSlotDataDTO Slot { get; set; }
        #endregion
    }
}

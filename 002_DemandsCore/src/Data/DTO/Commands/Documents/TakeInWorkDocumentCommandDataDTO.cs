/*
 * Carries the data for TakeInWorkDocumentCommand, which is one implementation slot. With no
 * constructor, it is null until set.
 */
using System.Security.Authentication;
using System.Security.Principal;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public sealed class TakeInWorkDocumentCommandDataDTO : DocumentCommandDataDTO<TakeInWorkDocumentCommand>
    {
        #region " Properties "

        public ImplementationSlotDataDTO Slot { get; set; }
        #endregion
    }
}

/*
 * Carries the data for UnsetOneselfImplementorDocumentCommand: an implementation slot and a
 * comment. With no constructor, both are null until assigned.
 */
using System.Security.Authentication;
using System.Security.Principal;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class UnsetOneselfImplementorDocumentCommandDataDTO : DocumentCommandDataDTO<UnsetOneselfImplementorDocumentCommand>
    {
        #region " Properties "

        public ImplementationSlotDataDTO Slot { get; set; }

        public string Comment { get; set; }
        #endregion
    }
}

/*
 * Carries the data for UnsetOneselfControllerDocumentCommand: an implementation control seat and a
 * comment. With no constructor, both are null until assigned.
 */
using System.Security.Authentication;
using System.Security.Principal;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class UnsetOneselfControllerDocumentCommandDataDTO : DocumentCommandDataDTO<UnsetOneselfControllerDocumentCommand>
    {
        #region " Properties "

        public ImplementationControlSeatDataDTO Seat { get; set; }

        public string Comment { get; set; }
        #endregion
    }
}

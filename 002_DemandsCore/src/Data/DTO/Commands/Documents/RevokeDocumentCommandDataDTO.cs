/*
 * Carries the data for RevokeDocumentCommand, which is only a comment. With no constructor, the
 * comment is null until set.
 */
using System.Security.Authentication;
using System.Security.Principal;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public sealed class RevokeDocumentCommandDataDTO : DocumentCommandDataDTO<RevokeDocumentCommand>
    {
        #region " Properties "

        public string Comment { get; set; }
        #endregion
    }
}

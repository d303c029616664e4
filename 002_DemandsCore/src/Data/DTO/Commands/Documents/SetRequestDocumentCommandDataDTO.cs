/*
 * Carries the data for SetRequestDocumentCommand, which is one DocumentDataDTO held as the
 * request. It is null until set.
 */
using System.Security.Authentication;
using System.Security.Principal;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class SetRequestDocumentCommandDataDTO : DocumentCommandDataDTO<SetRequestDocumentCommand>
    {
        #region " Properties "

        public DocumentDataDTO Request { get; set; }
        #endregion
    }
}

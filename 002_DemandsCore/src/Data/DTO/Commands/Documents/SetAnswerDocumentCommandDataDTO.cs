/*
 * Carries the data for SetAnswerDocumentCommand, which is one DocumentDataDTO held as the answer.
 * It is null until set.
 */
using System.Security.Authentication;
using System.Security.Principal;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class SetAnswerDocumentCommandDataDTO : DocumentCommandDataDTO<SetAnswerDocumentCommand>
    {
        #region " Properties "
        public DocumentDataDTO Answer { get; set; }
        #endregion

    }
}

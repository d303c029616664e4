/*
 * Adds no properties; it only binds the generic base to RevertEditDocumentCommand.
 */
using System.Security.Principal;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class RevertEditDocumentCommandDataDTO : DocumentCommandDataDTO<RevertEditDocumentCommand>
    {
    }
}

/*
 * Maps the return-to-work responsibility command and its DTO using only the base document-command
 * rules, with no members added or skipped here.
 */
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Converters.View;
using Demands.Core.Converters.View.Commands;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
    public class ReturnToWorkResponsibilityDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<ReturnToWorkResponsibilityDocumentCommand, ReturnToWorkResponsibilityDocumentCommandViewDTO>
    { }
}

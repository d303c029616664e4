/*
 * Relies entirely on the generic document-command converter for mapping between the return-to-work
 * command and its DTO, adding no member rules.
 */
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Converters.View;
using Demands.Core.Converters.View.Commands;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
    public class ReturnToWorkDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<ReturnToWorkDocumentCommand, ReturnToWorkDocumentCommandViewDTO>
    { }
}

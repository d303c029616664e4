/*
 * Uses the base document-command converter unchanged for the revoke-implementation-slot command
 * and its DTO, with no extra rules.
 */
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Converters.View;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
	public class RevokeImplementationSlotDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<RevokeImplementationSlotDocumentCommand, RevokeImplementationSlotDocumentCommandViewDTO>
	{ }
}

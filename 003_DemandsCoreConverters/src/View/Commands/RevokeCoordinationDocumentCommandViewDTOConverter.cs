/*
 * Sets up the DTO-to-command mapping for revoking coordination, reusing the base document-command
 * rules and excluding one member.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Converters.View;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.View.Commands
{
	public class RevokeCoordinationDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<RevokeCoordinationDocumentCommand, RevokeCoordinationDocumentCommandViewDTO>
	{
		protected override void ConfigureFromDTO(IMappingExpression<RevokeCoordinationDocumentCommandViewDTO, RevokeCoordinationDocumentCommand> config)
		{
			base.ConfigureFromDTO(config);
			// RevokedSlots is skipped, so the command never takes its value from the DTO.
			config
               .ForMember(x => x.RevokedSlots, x => x.Ignore());
		}
	}
}

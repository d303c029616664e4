/*
 * Adds one rule to the shared document-command mapping: when the command is built from its view
 * DTO, AddedControlSeat is not mapped, so the DTO never sets it.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
	public class AddToControlDocumentCommandViewDTOConverter 
		: DocumentCommandViewDTOConverter<AddToControlDocumentCommand, AddToControlDocumentCommandViewDTO>
	{
		protected override void ConfigureFromDTO(IMappingExpression<AddToControlDocumentCommandViewDTO, AddToControlDocumentCommand> config)
		{
			base.ConfigureFromDTO(config);

			config.ForMember( x => x.AddedControlSeat, x => x.Ignore() );
		}
	}
}

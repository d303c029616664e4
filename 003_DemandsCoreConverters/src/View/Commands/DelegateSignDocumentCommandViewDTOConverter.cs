/*
 * Builds the delegate-sign command from its DTO through the shared document-command mapping but
 * leaves NewDelegation unmapped, so screen data never fills it. Mapping toward the view is
 * inherited unchanged.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
	public class DelegateSignDocumentCommandViewDTOConverter 
		: DocumentCommandViewDTOConverter<DelegateSignDocumentCommand, DelegateSignDocumentCommandViewDTO>
	{
		protected override void ConfigureFromDTO( IMappingExpression<DelegateSignDocumentCommandViewDTO, DelegateSignDocumentCommand> config )
		{
			base.ConfigureFromDTO( config );

			config.ForMember( x => x.NewDelegation, x => x.Ignore() );
		}
	}
}

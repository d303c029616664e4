/*
 * Builds the delegate-verification command from its view DTO with the shared document-command
 * rules, except that NewDelegation is ignored and stays unset by the mapper. Nothing is added to
 * the inherited rules for mapping toward the view.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
	public class DelegateVerificationDocumentCommandViewDTOConverter 
		: DocumentCommandViewDTOConverter<DelegateVerificationDocumentCommand, DelegateVerificationDocumentCommandViewDTO>
	{
		protected override void ConfigureFromDTO( IMappingExpression<DelegateVerificationDocumentCommandViewDTO, DelegateVerificationDocumentCommand> config )
		{
			base.ConfigureFromDTO( config );

			config.ForMember( x => x.NewDelegation, x => x.Ignore() );
		}
	}
}

/*
 * Builds the DTO-to-command mapping for removing a document from control, reusing the shared
 * document-command rules.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Converters.View;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
	public class RemoveFromControlDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<RemoveFromControlDocumentCommand, RemoveFromControlDocumentCommandViewDTO>
	{
      protected override void ConfigureFromDTO(IMappingExpression<RemoveFromControlDocumentCommandViewDTO, RemoveFromControlDocumentCommand> config)
        {
            // The base rules are applied first, and the exclusion below is then added on top of
            // them.
            base.ConfigureFromDTO(config);
            // RemovedControlSeat is not read from the DTO.
            config
                .ForMember(x => x.RemovedControlSeat, x => x.Ignore());
        }
	}
}

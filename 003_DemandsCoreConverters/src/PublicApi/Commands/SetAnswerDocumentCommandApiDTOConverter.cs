/*
 * Maps the set-answer document command to and from its API DTO on top of the base mappings.
 * Incoming, Answer is left unmapped. Outgoing, AnswerDocumentId is left unset, so neither value
 * crosses the API in that direction.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class SetAnswerDocumentCommandApiDTOConverter : DocumentCommandApiDTOConverter<
        SetAnswerDocumentCommand,
        SetAnswerDocumentCommandApiDTO
    >
	{
        protected override void ConfigureFromDTO(IMappingExpression<SetAnswerDocumentCommandApiDTO, SetAnswerDocumentCommand> config)
		{
			base.ConfigureFromDTO(config);
			config.ForMember(x => x.Answer, x => x.Ignore());
		}

		protected override void ConfigureToDTO(IMappingExpression<SetAnswerDocumentCommand, SetAnswerDocumentCommandApiDTO> config)
		{
            base.ConfigureToDTO(config);
            config.ForMember(x => x.AnswerDocumentId, x => x.Ignore());
		}
	}
}

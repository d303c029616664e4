/*
 * Maps the set-request document command to and from its API DTO. Incoming, Request is ignored.
 * Outgoing, RequestDocumentId is left unset. Every other member follows the base converter's
 * rules.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class SetRequestDocumentCommandApiDTOConverter : DocumentCommandApiDTOConverter<
        SetRequestDocumentCommand,
        SetRequestDocumentCommandApiDTO
	>
	{
		protected override void ConfigureFromDTO(IMappingExpression<SetRequestDocumentCommandApiDTO, SetRequestDocumentCommand> config)
		{
			base.ConfigureFromDTO(config);
			config.ForMember(x => x.Request, x => x.Ignore());
		}

		protected override void ConfigureToDTO(IMappingExpression<SetRequestDocumentCommand, SetRequestDocumentCommandApiDTO> config)
		{
			base.ConfigureToDTO(config);
			config.ForMember(x => x.RequestDocumentId, x => x.Ignore());
		}
	}
}

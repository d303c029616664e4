/*
 * Maps an accept command to and from its data DTO, on top of the shared command rules. The
 * procuration is stored as just its id and rebuilt from that id when reading.
 */
using AutoMapper;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.Data.Commands.Documents;

public sealed class AcceptDocumentCommandDataDTOConverter 
	: DocumentCommandDataDTOConverter<AcceptDocumentCommand, AcceptDocumentCommandDataDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<AcceptDocumentCommand, AcceptDocumentCommandDataDTO> config)
	{
		base.ConfigureToDTO(config);

		// A missing procuration gives a null id instead of throwing.
		config.ForMember(x => x.ProcurationId, x => x.MapFrom((c, _) => c.Procuration?.Id));
	}

	protected override void ConfigureFromDTO(IMappingExpression<AcceptDocumentCommandDataDTO, AcceptDocumentCommand> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.Procuration, x => x.MapFrom((c, _) => c.ProcurationId.ToProcuration()));
	}
}

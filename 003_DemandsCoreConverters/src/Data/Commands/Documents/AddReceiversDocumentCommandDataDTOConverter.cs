/*
 * Maps an add-receivers command to and from its DTO, adding one member rule in each direction on
 * top of the base document mapping.
 */
using AutoMapper;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class AddReceiversDocumentCommandDataDTOConverter : DocumentCommandDataDTOConverter<AddReceiversDocumentCommand, AddReceiversDocumentCommandDataDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<AddReceiversDocumentCommand, AddReceiversDocumentCommandDataDTO> config)
	{
		base.ConfigureToDTO(config);

		// The DTO keeps only receiver ids, in list order: receivers with ids 4 and 9 become [4,
		// 9].
		config.ForMember(x => x.ReceiversIds, x => x.MapFrom((c, _) => c.Receivers.Select(r => r.Id).ToList()));
	}

	protected override void ConfigureFromDTO(IMappingExpression<AddReceiversDocumentCommandDataDTO, AddReceiversDocumentCommand> config)
	{
		base.ConfigureFromDTO(config);

		// Each id is turned back into an appointment through Organization.ToAppointment, keeping
		// the order.
		config.ForMember(x => x.Receivers, x => x.MapFrom((c, _) => c.ReceiversIds.Select(id => Organization.ToAppointment(id)).ToList()));
	}
}

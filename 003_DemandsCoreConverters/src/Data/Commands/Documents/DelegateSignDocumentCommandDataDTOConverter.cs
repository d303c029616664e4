/*
 * Maps a delegate-sign command to and from its DTO, reducing the signer to an appointment id and
 * rebuilding it from that id; base mappings run first.
 */
using AutoMapper;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class DelegateSignDocumentCommandDataDTOConverter : DocumentCommandDataDTOConverter<DelegateSignDocumentCommand, DelegateSignDocumentCommandDataDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<DelegateSignDocumentCommand, DelegateSignDocumentCommandDataDTO> config)
	{
		base.ConfigureToDTO(config);

		// Only the signer's id goes into the DTO.
		config.ForMember(x => x.SignerAppointmentId, x => x.MapFrom((c, _) => c.Signer.Id));
	}

	protected override void ConfigureFromDTO(IMappingExpression<DelegateSignDocumentCommandDataDTO, DelegateSignDocumentCommand> config)
	{
		base.ConfigureFromDTO(config);

		// The stored id is turned back into an appointment through Organization.ToAppointment.
		config.ForMember(x => x.Signer, x => x.MapFrom((c, _) => Organization.ToAppointment(c.SignerAppointmentId)));
	}
}

/*
 * Maps a delegate-verification command to and from its DTO, reducing the responsible appointment
 * to its id and restoring it from that id; base mappings run first in both directions.
 */
using AutoMapper;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class DelegateVerificationDocumentCommandDataDTOConverter : DocumentCommandDataDTOConverter<DelegateVerificationDocumentCommand, DelegateVerificationDocumentCommandDataDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<DelegateVerificationDocumentCommand, DelegateVerificationDocumentCommandDataDTO> config)
	{
		base.ConfigureToDTO(config);

		// The null-conditional lets a command with no responsible produce a null id instead of
		// throwing.
		config.ForMember(x => x.ResponsibleAppointmentId, x => x.MapFrom((c, _) => c.Responsible?.Id));
	}

	protected override void ConfigureFromDTO(IMappingExpression<DelegateVerificationDocumentCommandDataDTO, DelegateVerificationDocumentCommand> config)
	{
		base.ConfigureFromDTO(config);

		// The id, which may be null, is passed straight to Organization.ToAppointment.
		config.ForMember(x => x.Responsible, x => x.MapFrom((c, _) => Organization.ToAppointment(c.ResponsibleAppointmentId)));
	}
}

using AutoMapper;
using Demands.Core.Data.DTO.Commands;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Commands;

namespace Demands.Core.Converters.Data.Commands;

public class DocumentCommandDataDTOConverter<TCommand, TCommandDataDTO> :
	AutomapperDataDTOConverter<TCommand, TCommandDataDTO>
	where TCommand : DocumentCommand
	where TCommandDataDTO : DocumentCommandDataDTO<TCommand>
{
	/// <summary>
	/// Document, profile and history item are not taken from the stored record, so they remain
	/// unset after mapping.
	/// </summary>
	protected override void ConfigureFromDTO(IMappingExpression<TCommandDataDTO, TCommand> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.Document, x => x.Ignore());
		config.ForMember(x => x.Profile, x => x.Ignore());
		config.ForMember(x => x.HistoryItem, x => x.Ignore());
	}
}

/// <summary>
/// On whose behalf a command was run: the coordination slot by id, the granter by appointment id,
/// the receiver's profile, looked up again in the org structure.
/// </summary>
public class DocumentCommandDelegationDataDTOConverter : AutomapperDataDTOConverter<DocumentCommandDelegation, DocumentCommandDelegationDataDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<DocumentCommandDelegation, DocumentCommandDelegationDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.GranterAppointmentId, x => x.MapFrom((c, _) => c.Granter.Id));
	}

	protected override void ConfigureFromDTO(IMappingExpression<DocumentCommandDelegationDataDTO, DocumentCommandDelegation> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.Granter, x => x.MapFrom((dto, _) => dto.GranterAppointmentId.ToAppointment()));
	}
}

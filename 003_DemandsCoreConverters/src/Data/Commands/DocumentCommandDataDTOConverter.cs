using AutoMapper;
using Demands.Core.Data.DTO.Commands;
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

using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Commands;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Profile = Demands.Core.Model.Profiles.Profile;

namespace Demands.Core.Converters.Data.Documents;

/// <summary>
/// A command draft: its author's profile, its document by id, the command by its type name and,
/// where the command has a data converter, its data DTO as JSON, as the history stores its commands.
/// The model keeps no times of a draft. The document converter gives the draft its document on load.
/// </summary>
public class CommandDraftDataDTOConverter : AutomapperDataDTOConverter<DocumentCommand, CommandDraftDataDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<DocumentCommand, CommandDraftDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.Author, x => x.MapFrom(c => c.Profile));
		config.ForMember(x => x.DocumentId, x => x.MapFrom((c, _) => c.Document == null ? Guid.Empty : c.Document.Id));
		config.ForMember(x => x.CommandType, x => x.MapFrom((c, _) => c.GetType().FullName));
		config.ForMember(x => x.ValueJson, x => x.MapFrom((c, _) => DocumentHistoryItemDataDTOConverter.ToJson(c)));
		config.ForMember(x => x.CreateTime, x => x.Ignore());
		config.ForMember(x => x.LastEditTime, x => x.Ignore());
	}

	protected override void ConfigureFromDTO(IMappingExpression<CommandDraftDataDTO, DocumentCommand> config)
	{
		base.ConfigureFromDTO(config);

		config.ConvertUsing((dto, _, context) =>
		{
			var command = (DocumentCommand)DocumentHistoryItemDataDTOConverter.FromJson(dto.CommandType, dto.ValueJson);
			command.Id = dto.Id;
			command.Profile = dto.Author == null ? null! : context.Mapper.Map<Profile>(dto.Author);
			return command;
		});
	}
}

using AutoMapper;
using Demands.Core.Data.DTO.Search;
using Demands.Core.Model.Search;
using Demands.Services.Search;

namespace Demands.Core.Converters.Data.Search;

/// <summary>
/// A search tab stored with its sort token definition by name and its tokens as data; the name is
/// looked up again among the known definitions.
/// </summary>
public class TabDataDTOConverter : AutomapperDataDTOConverter<Tab, TabDataDTO>
{
	private static TokenDefinitionProvider TokenDefinitions => Service<TokenDefinitionProvider>.GetInstance();

	protected override void ConfigureToDTO(IMappingExpression<Tab, TabDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.SortTokenDefinition, x => x.MapFrom((c, _) => c.SortTokenDefinition == null ? null : c.SortTokenDefinition.Name));
	}

	protected override void ConfigureFromDTO(IMappingExpression<TabDataDTO, Tab> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.SortTokenDefinition, x => x.MapFrom((dto, _) => dto.SortTokenDefinition == null ? null : TokenDefinitions.Get(dto.SortTokenDefinition)));
		config.ForMember(x => x.SortDirection, x => x.MapFrom((dto, _) => dto.SortDirection ?? default));
	}
}

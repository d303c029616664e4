using AutoMapper;
using Demands.Core.Data.DTO.Search;
using Demands.Core.Model.Search;

namespace Demands.Core.Converters.Data.Search;

/// <summary>
/// A saved search stored with its employee by id and its tokens as data.
/// </summary>
public class SearchQueryDataDTOConverter : AutomapperDataDTOConverter<SearchQuery, SearchQueryDataDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<SearchQuery, SearchQueryDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.EmployeeId, x => x.MapFrom((c, _) => c.Employee.Id));
	}

	protected override void ConfigureFromDTO(IMappingExpression<SearchQueryDataDTO, SearchQuery> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.Employee, x => x.MapFrom((dto, _) => Organization.GetEmployee(dto.EmployeeId)));
	}
}

using AutoMapper;
using Demands.Core.Data.DTO.Search;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Search;
using Demands.Services.Search;

namespace Demands.Core.Converters.Data.Search;

/// <summary>
/// A search section stored with its owner by id, its profile and tabs as data, its counter tabs,
/// suggested queries and token definitions by id and name. Back from storage the counter tabs are
/// picked among the section's own tabs, the queries are read from the saved ones and the definitions
/// looked up among the known ones.
/// </summary>
public class SectionDataDTOConverter : AutomapperDataDTOConverter<Section, SectionDataDTO>
{
	private static TokenDefinitionProvider TokenDefinitions => Service<TokenDefinitionProvider>.GetInstance();

	protected override void ConfigureToDTO(IMappingExpression<Section, SectionDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.EmployeeId, x => x.MapFrom((c, _) => c.Employee == null ? Guid.Empty : c.Employee.Id));
		config.ForMember(x => x.PrimaryCounterTabsIds, x => x.MapFrom((c, _) => c.PrimaryCounterTabs.Select(t => t.Id).ToList()));
		config.ForMember(x => x.SecondaryCounterTabsIds, x => x.MapFrom((c, _) => c.SecondaryCounterTabs.Select(t => t.Id).ToList()));
		config.ForMember(x => x.SuggestedSearchQueriesIds, x => x.MapFrom((c, _) => c.SuggestedSearchQueries.Select(q => q.Id).ToList()));
		config.ForMember(x => x.SuggestedTokenDefinitions, x => x.MapFrom((c, _) => c.SuggestedTokenDefinitions.Select(d => d.Name).ToList()));
	}

	protected override void ConfigureFromDTO(IMappingExpression<SectionDataDTO, Section> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.Employee, x => x.MapFrom((dto, _) => dto.EmployeeId == Guid.Empty ? null : Organization.GetEmployee(dto.EmployeeId)));
		config.ForMember(x => x.Profile, x => x.MapFrom((dto, _) => dto.Profile == null ? null : dto.Profile.FromDataDTO()));
		config.ForMember(x => x.PrimaryCounterTabs, x => x.Ignore());
		config.ForMember(x => x.SecondaryCounterTabs, x => x.Ignore());
		config.ForMember(x => x.SuggestedSearchQueries, x => x.MapFrom((dto, _) => ToSearchQueries(dto.SuggestedSearchQueriesIds)));
		config.ForMember(x => x.SuggestedTokenDefinitions, x => x.MapFrom((dto, _) => (dto.SuggestedTokenDefinitions ?? new List<string>())
			.Select(TokenDefinitions.Get).Where(d => d != null).ToList()));
		config.AfterMap((dto, section) =>
		{
			section.PrimaryCounterTabs = ToTabs(section, dto.PrimaryCounterTabsIds);
			section.SecondaryCounterTabs = ToTabs(section, dto.SecondaryCounterTabsIds);
		});
	}

	private static List<Tab> ToTabs(Section section, List<Guid>? ids) =>
		(ids ?? new List<Guid>()).Select(id => section.Tabs.SingleOrDefault(t => t.Id == id)).Where(t => t != null).ToList()!;

	/// <summary>
	/// The saved queries are read only when the section suggests some.
	/// </summary>
	private static List<SearchQuery> ToSearchQueries(List<Guid>? ids)
	{
		if (ids == null || ids.Count == 0)
			return new List<SearchQuery>();
		var queries = Service<ISearchQueryDataService>.GetInstance().GetAll(CancellationToken.None).GetAwaiter().GetResult()
			.ToDictionary(x => x.Id);
		return ids.Where(queries.ContainsKey).Select(id => queries[id].FromDataDTO()).ToList();
	}
}

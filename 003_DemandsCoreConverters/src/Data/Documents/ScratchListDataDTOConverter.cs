using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model;

namespace Demands.Core.Converters.Data.Documents;

/// <summary>
/// A list of scratches: its author by employee id, looked up again in the org structure; the
/// scratches with their attachments stored within it.
/// </summary>
public class ScratchListDataDTOConverter : AutomapperDataDTOConverter<ScratchList, ScratchListDataDTO>
{
	public override void Configure(MapperConfigurationExpression config)
	{
		base.Configure(config);

		config.CreateMap<Scratch, ScratchDataDTO>().ReverseMap();
	}

	protected override void ConfigureToDTO(IMappingExpression<ScratchList, ScratchListDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.AuthorEmployeeId, x => x.MapFrom((c, _) => c.Author == null ? Guid.Empty : c.Author.Id));
	}

	protected override void ConfigureFromDTO(IMappingExpression<ScratchListDataDTO, ScratchList> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.Author, x => x.MapFrom((dto, _) => dto.AuthorEmployeeId == Guid.Empty ? null : Organization.GetEmployee(dto.AuthorEmployeeId)));
	}
}

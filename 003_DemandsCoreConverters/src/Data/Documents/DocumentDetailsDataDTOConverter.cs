using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model;

namespace Demands.Core.Converters.Data.Documents;

/// <summary>
/// The stored form of a document's details: the document through its own converter, the tags by
/// name, the access history with its profiles, the notification settings with the employee by id,
/// looked up again in the org structure. The discussion's messages have no stored map yet and stay out.
/// </summary>
public class DocumentDetailsDataDTOConverter : AutomapperDataDTOConverter<DocumentDetails, DocumentDetailsDataDTO>
{
	public override void Configure(MapperConfigurationExpression config)
	{
		base.Configure(config);

		config.CreateMap<DocumentAccessHistoryItem, DocumentAccessHistoryItemDataDTO>().ReverseMap();
		config.CreateMap<DocumentNotificationSettings, DocumentNotificationSettingsDataDTO>()
			.ForMember(x => x.EmployeeId, x => x.MapFrom((c, _) => c.Employee.Id));
		config.CreateMap<DocumentNotificationSettingsDataDTO, DocumentNotificationSettings>()
			.ForMember(x => x.Employee, x => x.MapFrom((dto, _) => Organization.GetEmployee(dto.EmployeeId)));
	}

	protected override void ConfigureToDTO(IMappingExpression<DocumentDetails, DocumentDetailsDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ConstructUsing((c, context) => new DocumentDetailsDataDTO(context.Mapper.Map<DocumentDataDTO>(c.Document)));
		config.ForMember(x => x.Document, x => x.Ignore());
		config.ForMember(x => x.Discussion, x => x.Ignore());
	}

	protected override void ConfigureFromDTO(IMappingExpression<DocumentDetailsDataDTO, DocumentDetails> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.Discussion, x => x.Ignore());
	}
}

using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Discussion;
using Demands.Core.Model;
using Demands.Core.Model.Discussion;

namespace Demands.Core.Converters.Data.Documents;

/// <summary>
/// The stored form of a document's details: the document and the access history through their own
/// converters, the tags by name, the notification settings with the employee by id, looked up again
/// in the org structure, the discussion's messages with their sender, receivers (org unit or
/// employee by id) and readers by employee id.
/// </summary>
public class DocumentDetailsDataDTOConverter : AutomapperDataDTOConverter<DocumentDetails, DocumentDetailsDataDTO>
{
	public override void Configure(MapperConfigurationExpression config)
	{
		base.Configure(config);

		config.CreateMap<DocumentNotificationSettings, DocumentNotificationSettingsDataDTO>()
			.ForMember(x => x.EmployeeId, x => x.MapFrom((c, _) => c.Employee.Id));
		config.CreateMap<DocumentNotificationSettingsDataDTO, DocumentNotificationSettings>()
			.ForMember(x => x.Employee, x => x.MapFrom((dto, _) => Organization.GetEmployee(dto.EmployeeId)));

		config.CreateMap<DiscussionMessageInfo, DiscussionMessageInfoDataDTO>()
			.ForMember(x => x.ReadersEmployeesIds, x => x.MapFrom((c, _) => c.ReadersEmployees.Select(e => e.Id).ToList()));
		config.CreateMap<DiscussionMessageInfoDataDTO, DiscussionMessageInfo>()
			.ForMember(x => x.ReadersEmployees, x => x.MapFrom((dto, _) => dto.ReadersEmployeesIds.Select(Organization.GetEmployee).ToList()));
		config.CreateMap<DiscussionMessageReceiver, DiscussionMessageReceiverDataDTO>()
			.ForMember(x => x.ReceiverId, x => x.MapFrom((c, _) => c.OrgUnit != null ? c.OrgUnit.Id : c.Employee == null ? (Guid?)null : c.Employee.Id));
		config.CreateMap<DiscussionMessageReceiverDataDTO, DiscussionMessageReceiver>()
			.ConvertUsing((dto, _) => ToReceiver(dto));
	}

	/// <summary>
	/// The receiver made again as its type makes it, with its name.
	/// </summary>
	private static DiscussionMessageReceiver ToReceiver(DiscussionMessageReceiverDataDTO dto)
	{
		var receiver = dto.Type switch
		{
			DiscussionMessageReceiverType.All => DiscussionMessageReceiver.All(),
			DiscussionMessageReceiverType.OrgUnit => DiscussionMessageReceiver.FromOrgUnit(dto.ReceiverId.ToOrgUnit()),
			DiscussionMessageReceiverType.Employee => DiscussionMessageReceiver.FromEmployee(dto.ReceiverId.ToEmployee()),
			_ => DiscussionMessageReceiver.Myself(dto.ReceiverId.ToEmployee())
		};
		receiver.Id = dto.Id;
		return receiver;
	}

	protected override void ConfigureToDTO(IMappingExpression<DocumentDetails, DocumentDetailsDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ConstructUsing((c, context) => new DocumentDetailsDataDTO(context.Mapper.Map<DocumentDataDTO>(c.Document)));
		config.ForMember(x => x.Document, x => x.Ignore());
	}
}

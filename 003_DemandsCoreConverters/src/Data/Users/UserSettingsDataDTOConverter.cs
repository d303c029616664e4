using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Services.Types;

namespace Demands.Core.Converters.Data.Users;

/// <summary>
/// An employee's notification settings: the employee and the document types with notifications
/// switched off stored by id; back from storage they are looked up again (a type no longer known
/// is dropped).
/// </summary>
public class UserSettingsDataDTOConverter : AutomapperDataDTOConverter<UserSettings, UserSettingsDataDTO>
{
	private static IDocumentTypeProvider DocumentTypeProvider => Service<IDocumentTypeProvider>.GetInstance();

	protected override void ConfigureToDTO(IMappingExpression<UserSettings, UserSettingsDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.EmployeeId, x => x.MapFrom((c, _) => c.Employee.Id));
		config.ForMember(x => x.NotificationDisabledDocumentTypesIds, x => x.MapFrom((c, _) => c.NotificationDisabledDocumentTypes.Select(t => t.Id).ToList()));
	}

	protected override void ConfigureFromDTO(IMappingExpression<UserSettingsDataDTO, UserSettings> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.Employee, x => x.MapFrom((dto, _) => Organization.GetEmployee(dto.EmployeeId)));
		config.ForMember(x => x.NotificationDisabledDocumentTypes, x => x.MapFrom((dto, _) => DocumentTypeProvider.GetAllTypes()
			.Where(t => dto.NotificationDisabledDocumentTypesIds != null && dto.NotificationDisabledDocumentTypesIds.Contains(t.Id)).ToList()));
	}
}

/// <summary>
/// A user's discussion notification setting for one document type, stored as it is.
/// </summary>
public class DocumentTypeUserSettingsDataDTOConverter : AutomapperDataDTOConverter<DocumentTypeUserSettings, DocumentTypeUserSettingsDataDTO>
{
}

using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model;

namespace Demands.Core.Converters.Data.Documents;

/// <summary>
/// An access grant: the granter and the receiving employee or org unit by id, looked up again in the
/// org structure.
/// </summary>
public class DocumentAccessPermissionDataDTOConverter : AutomapperDataDTOConverter<DocumentAccessPermission, DocumentAccessPermissionDataDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<DocumentAccessPermission, DocumentAccessPermissionDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.GranterEmployeeId, x => x.MapFrom((c, _) => c.Granter.Id));
		config.ForMember(x => x.ReceiverEmployeeId, x => x.MapFrom((c, _) => c.ReceiverEmployee == null ? (Guid?)null : c.ReceiverEmployee.Id));
		config.ForMember(x => x.ReceiverOrgUnitId, x => x.MapFrom((c, _) => c.ReceiverOrgUnit == null ? (Guid?)null : c.ReceiverOrgUnit.Id));
	}

	protected override void ConfigureFromDTO(IMappingExpression<DocumentAccessPermissionDataDTO, DocumentAccessPermission> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.Granter, x => x.MapFrom((dto, _) => dto.GranterEmployeeId.ToEmployee()));
		config.ForMember(x => x.ReceiverEmployee, x => x.MapFrom((dto, _) => dto.ReceiverEmployeeId.ToEmployee()));
		config.ForMember(x => x.ReceiverOrgUnit, x => x.MapFrom((dto, _) => dto.ReceiverOrgUnitId.ToOrgUnit()));
	}
}

/// <summary>
/// An implementor named by a command: the appointments by id and the task by its id; the command
/// converters attach the task again from the tasks stored with the command.
/// </summary>
public class DocumentImplementorDataDTOConfiguration : IAutomapperConfiguration
{
	public void Configure(MapperConfigurationExpression config)
	{
		config.CreateMap<DocumentImplementor, DocumentImplementorDataDTO>()
			.ForMember(x => x.AppointmentId, x => x.MapFrom((c, _) => c.Appointment == null ? (Guid?)null : c.Appointment.Id))
			.ForMember(x => x.VerifierId, x => x.MapFrom((c, _) => c.Verifier == null ? (Guid?)null : c.Verifier.Id))
			.ForMember(x => x.VerifierResponsibleId, x => x.MapFrom((c, _) => c.VerifierResponsible == null ? (Guid?)null : c.VerifierResponsible.Id))
			.ForMember(x => x.ControllersIds, x => x.MapFrom((c, _) => c.Controllers.Select(a => a.Id).ToList()))
			.ForMember(x => x.TaskId, x => x.MapFrom((c, _) => c.Task == null ? (Guid?)null : c.Task.Id))
			.ForMember(x => x.Attachments, x => x.Ignore())
			// The task's title, text and number are stored with the task (TaskId).
			.ForMember(x => x.Title, x => x.Ignore())
			.ForMember(x => x.Text, x => x.Ignore())
			.ForMember(x => x.Number, x => x.Ignore());
		config.CreateMap<DocumentImplementorDataDTO, DocumentImplementor>()
			.ForMember(x => x.Appointment, x => x.MapFrom((dto, _) => dto.AppointmentId.ToAppointment()))
			.ForMember(x => x.Verifier, x => x.MapFrom((dto, _) => dto.VerifierId.ToAppointment()))
			.ForMember(x => x.VerifierResponsible, x => x.MapFrom((dto, _) => dto.VerifierResponsibleId.ToAppointment()))
			.ForMember(x => x.Controllers, x => x.MapFrom((dto, _) => dto.ControllersIds.Select(Organization.GetAppointment).ToList()))
			.ForMember(x => x.Task, x => x.Ignore());
	}
}

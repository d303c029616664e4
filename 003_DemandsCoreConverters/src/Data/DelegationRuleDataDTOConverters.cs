using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model;

namespace Demands.Core.Converters.Data;

/// <summary>
/// A rule of auto-delegation of the sign, stored with the granter's and the signer's appointments
/// by id (an add-on's document keeps its rules in a custom field, see ListDocumentFieldConverter).
/// </summary>
public class ApprovementDelegationRuleDataDTOConverter : AutomapperDataDTOConverter<ApprovementDelegationRule, ApprovementDelegationRuleDataDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<ApprovementDelegationRule, ApprovementDelegationRuleDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.GranterAppointmentId, x => x.MapFrom((c, _) => c.Granter.Id));
		config.ForMember(x => x.AppointmentId, x => x.MapFrom((c, _) => c.Appointment.Id));
	}

	protected override void ConfigureFromDTO(IMappingExpression<ApprovementDelegationRuleDataDTO, ApprovementDelegationRule> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.Granter, x => x.MapFrom((dto, _) => Organization.GetAppointment(dto.GranterAppointmentId)));
		config.ForMember(x => x.Appointment, x => x.MapFrom((dto, _) => Organization.GetAppointment(dto.AppointmentId)));
	}
}

/// <summary>
/// A rule of auto-delegation of the implementation, stored with its granter, responsibles, units and
/// groups by id; a rule bound to a slot is not stored (the stored form has no slot).
/// </summary>
public class ImplementationDelegationRuleDataDTOConverter : AutomapperDataDTOConverter<ImplementationDelegationRule, ImplementationDelegationRuleDataDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<ImplementationDelegationRule, ImplementationDelegationRuleDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.GranterId, x => x.MapFrom((c, _) => c.Granter.Id));
		config.ForMember(x => x.AppointmentsIds, x => x.MapFrom((c, _) => c.Appointments.Select(a => a.Id).ToList()));
		config.ForMember(x => x.OrgUnitsIds, x => x.MapFrom((c, _) => c.OrgUnits.Select(u => u.Id).ToList()));
		config.ForMember(x => x.OrgGroupsIds, x => x.MapFrom((c, _) => c.OrgGroups.Select(g => g.Id).ToList()));
	}

	protected override void ConfigureFromDTO(IMappingExpression<ImplementationDelegationRuleDataDTO, ImplementationDelegationRule> config)
	{
		base.ConfigureFromDTO(config);

		config.ConstructUsing((dto, _) => new ImplementationDelegationRule(Organization.GetAppointment(dto.GranterId)));
		config.ForMember(x => x.Granter, x => x.Ignore());
		config.ForMember(x => x.Slot, x => x.Ignore());
		config.ForMember(x => x.Appointments, x => x.MapFrom((dto, _) => dto.AppointmentsIds.Select(Organization.GetAppointment).ToList()));
		config.ForMember(x => x.OrgUnits, x => x.MapFrom((dto, _) => dto.OrgUnitsIds.Select(Organization.GetOrgUnit).ToList()));
		config.ForMember(x => x.OrgGroups, x => x.MapFrom((dto, _) => dto.OrgGroupsIds.Select(g => g.ToOrgGroup()).ToList()));
	}
}

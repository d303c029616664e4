using Demands.Core.Model.Organization;
using Demands.Services.Exceptions;

namespace Demands.Services.OrgStructure;

/// <summary>
/// Appointments of the organization view and the subordination between them: an appointment's
/// supervisors are the bosses of its unit and of every unit above, nearest first (a boss is not his own
/// supervisor), and a boss's subordinates are the active appointments of the units he heads and below.
/// </summary>
public class AppointmentService(DemandsOrganizationView orgView, IOrgUnitService orgUnitService) : IAppointmentService
{
	public Appointment Get(Guid id) =>
		orgView.Appointments.GetValueOrDefault(id) ?? throw new NotFoundException($"Назначение {id} не найдено");

	public List<Appointment> Get(IEnumerable<Guid> ids) => ids.Select(Get).ToList();

	public List<Appointment> GetAll() => orgView.Appointments.Values.ToList();

	/// <summary>
	/// Active appointments of the unit: held in it or in its parts that are not units of their own.
	/// </summary>
	public List<Appointment> GetByOrgUnit(Guid orgUnitId) =>
		orgView.Appointments.Values.Where(x => x.IsActive && (x.OrgUnit?.Id == orgUnitId || x.OperationOrgUnit?.Id == orgUnitId)).ToList();

	/// <summary>
	/// Active appointments held right in the unit.
	/// </summary>
	public List<Appointment> GetByOperationOrgUnit(Guid orgUnitId) =>
		orgView.Appointments.Values.Where(x => x.IsActive && x.OperationOrgUnit?.Id == orgUnitId).ToList();

	/// <summary>
	/// Active appointments of the unit and of every unit below it.
	/// </summary>
	public List<Appointment> GetAllByOrgUnit(Guid orgUnitId) =>
		orgUnitService.GetDescendants(orgUnitId).Select(x => x.Id).Prepend(orgUnitId).SelectMany(GetByOrgUnit).Distinct().ToList();

	public List<Appointment> GetAllByStaffPosition(Guid staffPositionId) =>
		orgView.StaffPositionAppointments.GetValueOrDefault(staffPositionId) ?? [];

	/// <summary>
	/// Active manager appointments of the unit, its boss first.
	/// </summary>
	public List<Appointment> GetManagers(Guid orgUnitId) =>
		GetByOrgUnit(orgUnitId).Where(x => x.IsManager).OrderByDescending(x => x == orgUnitService.Get(orgUnitId).BossAppointment).ToList();

	/// <summary>
	/// The unit's managers other than its boss.
	/// </summary>
	public List<Appointment> GetBossDeputies(Guid orgUnitId) =>
		GetManagers(orgUnitId).Where(x => x != orgUnitService.Get(orgUnitId).BossAppointment).ToList();

	public List<Appointment> GetSupervisors(Guid appointmentId)
	{
		var appointment = Get(appointmentId);
		var unit = appointment.OperationOrgUnit;
		return unit == null
			? []
			: orgUnitService.GetAncestors(unit.Id).Prepend(unit)
				.Select(x => x.BossAppointment)
				.OfType<Appointment>()
				.Where(x => x.IsActive && x != appointment)
				.Distinct()
				.ToList();
	}

	/// <summary>
	/// Supervisors of every one of the appointments; none for no appointments.
	/// </summary>
	public List<Appointment> GetSupervisors(IEnumerable<Guid> appointmentIds) =>
		appointmentIds.Select(GetSupervisors)
			.Aggregate((List<Appointment>?)null, (all, x) => all?.Intersect(x).ToList() ?? x)
		?? [];

	public List<Appointment> GetSubordinates(Guid appointmentId) =>
		GetOrgUnitSubordinates(appointmentId).SelectMany(x => GetByOperationOrgUnit(x.Id))
			.Where(x => x.Id != appointmentId)
			.Distinct()
			.ToList();

	/// <summary>
	/// The live units the appointment heads, and every unit below them.
	/// </summary>
	public List<OrgUnit> GetOrgUnitSubordinates(Guid appointmentId) =>
		orgView.OrgUnits.Values.Where(x => !x.IsDeleted && x.BossAppointment?.Id == appointmentId)
			.SelectMany(x => orgUnitService.GetDescendants(x.Id).Prepend(x))
			.Where(x => !x.IsDeleted)
			.Distinct()
			.ToList();

	/// <summary>
	/// True when the appointment heads the unit or a unit above it.
	/// </summary>
	public bool IsSubordinateOf(OrgUnit orgUnit, Appointment appointment) =>
		orgUnitService.GetAncestors(orgUnit.Id).Prepend(orgUnit).Any(x => x.BossAppointment == appointment);

	public bool IsSupervisorOf(Appointment supervisor, Appointment appointment) =>
		GetSupervisors(appointment.Id).Contains(supervisor);

	public List<Appointment> GetSecretaries(Guid appointmentId) =>
		orgView.SecretariesBosses.Where(x => x.Value.Id == appointmentId).Select(x => x.Key).ToList();

	public Appointment? GetSecretaryBoss(Guid appointmentId) =>
		orgView.SecretariesBosses.FirstOrDefault(x => x.Key.Id == appointmentId).Value;

	/// <summary>
	/// A manager placed right in an organization (or the root): its head or his deputies.
	/// </summary>
	public bool IsTopManager(Appointment appointment) =>
		appointment.IsActive && appointment.IsManager
		&& appointment.OperationOrgUnit is { } unit
		&& (unit.Level is OrgUnitLevel.Root or OrgUnitLevel.Organization || unit.OrganizationOrgUnit == unit);
}

using Demands.Common;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Services.Exceptions;

namespace Demands.Services.Extensions
{
	public static class AppointmentExtensions
	{
		private static IAppointmentService AppointmentService => Service<IAppointmentService>.GetInstance();

		private static ISubstitutionService SubstitutionService => Service<ISubstitutionService>.GetInstance();
        
		/// <summary>
		/// Возвращает активное назначение, эквивалентное данному, или данное назначение,
		/// если активное назначение не существует.
		/// </summary>
		public static Appointment OrActiveIfPossible(this Appointment self)
		{
			if (self.IsActive) return self;

			// SingleOrDefault throws if the staff position holds more than one active appointment.
			// Falling back to the employee's own appointments with the same unit and short post
			// name covers the case where none is found that way; if both fail, the inactive
			// appointment itself is returned, so the result is never null.
			return AppointmentService.GetAllByStaffPosition(self.StaffPositionId).SingleOrDefault(x => x.IsActive) ?? 
				   self.Employee.Appointments
					   .Where(x => x.OrgUnit == self.OrgUnit)
					   .Where(x => x.ShortPostName == self.ShortPostName)
					   .FirstOrDefault(x => x.IsActive) ?? 
			       self;
		}

		/// <summary>
		/// Возвращает все назначения одного сотрудника в 
		/// подразделении top-level владельца, с эквивалентным кратким именем должности.
		/// </summary>
		public static List<Appointment> GetLinked(this Appointment self)
		{
			// Includes the appointment itself and inactive ones, since only unit and short post
			// name are compared.
			return self.Employee.Appointments
				.Where(x => x.OrgUnit == self.OrgUnit)
				.Where(x => x.ShortPostName == self.ShortPostName)
				.ToList();
		}

		/// <summary>
		/// Возвращает список действительных подчиненных назначений указанного назначения.
		/// </summary>
		/// <param name="self">Cтарший по подразделению, непосредственный
		/// руководитель которого определен</param>
		public static List<Appointment> GetSubordinates(this Appointment self)
		{
			return AppointmentService.GetSubordinates(self.Id);
		}

		/// <summary>
		/// Возвращает список действительных подчиненных подразделений указанного назначения.
		/// </summary>
		/// <param name="self">Cтарший по подразделению, непосредственный
		/// руководитель которого определен</param>
		public static List<OrgUnit> GetOrgUnitSubordinates(this Appointment self)
		{
			return AppointmentService.GetOrgUnitSubordinates(self.Id);
		}

		public static bool IsSupervisorOf(this Appointment self, OrgUnit orgUnit)
		{
			return AppointmentService.IsSubordinateOf(orgUnit, self);
		}

		public static bool IsSupervisorOf(this Appointment self, Appointment appointment)
		{
			return AppointmentService.IsSupervisorOf(self, appointment);
		}

		public static List<Appointment> GetSupervisors(this Appointment self)
		{
			return AppointmentService.GetSupervisors(self.Id);
		}

		/// <summary>
		/// Возвращает множество, содержащее идентификаторы назначений и подразделений,
		/// в которые непосредственно входит данное назначение, а также дочерние подразделения,
		/// через которые непосредственно назначение входит в указанные подразделения.
		/// Например, отдел - это "дочернее подразделение", через которое сотрудник входит в предприятие.
		/// Применяется при проверке подчиненности.
		/// </summary>
		public static HashSet<Guid> GetHolders(this Appointment self)
		{
			// The appointment's own Id is added to the ids of its operation unit and that unit's
			// ancestors, so a subordination check can match either an appointment or a unit.
			return self.OperationOrgUnit
				.GetOrgUnitAndAncestors()
				.Select(x => x.Id)
				.Union(self.Id).ToHashSet();
		}

		/// <summary>
		/// Проверяет, что объект принадлежит к указанному подразделению.
		/// </summary>
		public static bool IsInOrgUnit(this Appointment self, OrgUnit? orgUnit)
		{
			return orgUnit is not null && self.IsInOrgUnit(orgUnit.Id);
		}

		/// <summary>
		/// Проверяет, что объект принадлежит к подразделению с указанным Id.
		/// </summary>
		public static bool IsInOrgUnit(this Appointment? self, Guid orgUnitId)
		{
			// A null appointment belongs to no unit, so this returns false rather than throwing.
			if (self is null) return false;
			// The formal unit is matched only by its own Id; ancestors are taken from the
			// operation unit alone.
			return self.OperationOrgUnit.Id == orgUnitId || self.OrgUnit.Id == orgUnitId || self.OperationOrgUnit.GetAncestors().Any(x => x.Id == orgUnitId);
		}

		/// <summary>
		/// Возвращает все действующие замещения для данного назначения в указанное число (по умолчанию на сегодняшний день) в порядке начала замещения.
		/// </summary>
		/// <param name="date">Дата, на которую выполняется проверка</param>
		/// <returns>Отсортированный по дате начала список действий в замещение</returns>
		public static List<Substitution> GetSubstitutions(this Appointment self, DateTime? date = default) =>
			SubstitutionService.GetFor(self, (date ?? SystemTime.Now).ToDateOnly());

		/// <summary>
		/// Использует данный сервис для получения секретарей данного назначения.
		/// </summary>
		/// <returns>Список назначений секретарей</returns>
		public static List<Appointment> GetSecretaries(this Appointment self)
		{
			return AppointmentService.GetSecretaries(self.Id);
		}

		public static Appointment? GetSecretaryBoss(this Appointment self)
		{
			return AppointmentService.GetSecretaryBoss(self.Id);
		}

		public static Appointment? GetDirectBoss(this Appointment self)
		{
			// The boss of the operation unit takes precedence; the formal unit's boss is used only
			// when the operation unit has none, and the result is null if neither has one.
			return self.OperationOrgUnit.BossAppointment ?? self.OrgUnit.BossAppointment;
		}

		public static OrgUnit GetOrganization(this Appointment self)
		{
			var orgUnit = self.OperationOrgUnit;
			// Any unit that is not itself of the organization type defers to its
			// OrganizationOrgUnit.
			if (orgUnit.Type != "Организация")
			{
				return orgUnit.OrganizationOrgUnit;
			}

			return orgUnit;
		}

		/// <summary>
		/// Возвращает признак того, что это назначение высшего руководителя.
		/// </summary>
		public static bool IsTopManager(this Appointment self) => AppointmentService.IsTopManager(self);

		/// <summary>
		/// Возвращает <c>true</c>, если это назначение высшего руководителя
		/// и его должность является заместителем генерального директора.
		/// </summary>
		public static bool IsCEODeputy(this Appointment self) =>
			self.IsTopManager() &&
			(self.PostName.StartsWith("первый заместитель генерального", StringComparison.OrdinalIgnoreCase) ||
			 self.PostName.StartsWith("заместитель генерального", StringComparison.OrdinalIgnoreCase));

		/// <summary>
		/// Возвращает <c>true</c>, если это назначение высшего руководителя
		/// и его должность является генеральным директором или заместителем генерального директора.
		/// </summary>
		public static bool IsCEOOrDeputy(this Appointment self) =>
			self.IsTopManager() &&
			(self.PostName.StartsWith("первый заместитель генерального", StringComparison.OrdinalIgnoreCase) ||
			 self.PostName.StartsWith("заместитель генерального", StringComparison.OrdinalIgnoreCase) ||
			 self.PostName.StartsWith("генеральный директор", StringComparison.OrdinalIgnoreCase));

		/// <summary>
		/// Возвращает <c>true</c>, если это назначение высшего руководителя
		/// и его должность является помощником заместителя генерального директора.
		/// </summary>
		public static bool IsAssistantOfCEODeputy(this Appointment self) =>
			self.IsTopManager() &&
			self.PostName.StartsWith("помощник заместителя генерального", StringComparison.OrdinalIgnoreCase);

		/// <summary>
		/// Like the other post checks, this requires a top manager and matches the post name prefix
		/// case-insensitively.
		/// </summary>
		public static bool IsConstructionCEODeputy(this Appointment self) =>
			self.IsTopManager() &&
			self.PostName.StartsWith("заместитель генерального конструктора", StringComparison.OrdinalIgnoreCase);
	}
}

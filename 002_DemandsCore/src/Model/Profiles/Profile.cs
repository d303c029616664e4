/*
 * Profile of a user acting through one appointment in one of four roles: personal, assistant,
 * substitute or successor. Each profile pairs the real employee who acts with the appointment
 * being acted for. Employee is read from that appointment, so in non-personal profiles it is
 * usually a different person from RealEmployee. The Id is derived from the type, the real employee
 * and the appointment, and Equals and GetHashCode compare only that Id. Instances come from the
 * Create factories or the parameterized constructor.
 */
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Profiles
{
    /// <summary>
    /// Профиль пользователя.
    /// </summary>
    public class Profile : Entity
    {
        /// <summary>
        /// Per-type constants that GetTypeId mixes into the Id, so the same employee and
        /// appointment get a different Id for each profile type.
        /// </summary>
        private static readonly Guid PersonalTypeId = Guid.Parse("72ADF862-F7C1-4671-86FA-75409B4EAB9A");
        private static readonly Guid AssistantTypeId = Guid.Parse("59932D5A-F96D-45CF-A5E8-7FDF7E481147");
        private static readonly Guid SubstituteTypeId = Guid.Parse("B212E8DD-CFFF-4BE9-B570-A1C9182CAE7B");
        private static readonly Guid SuccessorTypeId = Guid.Parse("0456B613-83EE-49AD-BA92-7097579BB86A");

        /// <summary>
        /// Тип профиля.
        /// </summary>
        public ProfileType Type { get; }

        /// <summary>
        /// Реальный сотрудник.
        /// </summary>
        public Employee RealEmployee { get; }

        /// <summary>
        /// Назначение.
        /// </summary>
        public Appointment Appointment { get; }
        
        /// <summary>
        /// Возвращает текущего сотрудника.
        /// На данный момент выполнения сотрудник совпадает с реальным.
        /// В основном будет использоваться только для чтения.
        /// </summary>
        public Employee Employee => Appointment.Employee;

        /// <summary>
        /// A profile is usable while its appointment has no end date. Successor profiles stay
        /// enabled even after the appointment has ended.
        /// </summary>
        public bool IsEnabled => Appointment.IsActive || Type == ProfileType.Successor;

        /// <inheritdoc />
        public override bool Equals(object? obj) => obj is Profile other && other.Id == Id;

        /// <inheritdoc />
        public override int GetHashCode() => Id.GetHashCode();

        /// <summary>
        /// Personal profiles name only the real employee, while the other types name both the real
        /// employee and the appointment's employee. An unlisted type value throws.
        /// </summary>
        public override string ToString() => Type switch
        {
            ProfileType.Personal => $"Главное назначение {RealEmployee.GetLastNameWithInitials()}",
            ProfileType.Assistant => $"{RealEmployee.GetLastNameWithInitials()} помощник для {Employee.GetLastNameWithInitials()}",
            ProfileType.Substitute => $"{RealEmployee.GetLastNameWithInitials()} замещающий для {Employee.GetLastNameWithInitials()}",
            ProfileType.Successor => $"{RealEmployee.GetLastNameWithInitials()} преемник для {Employee.GetLastNameWithInitials()}",
            _ => throw new ArgumentOutOfRangeException("type")
        };

        private static Guid GetTypeId(ProfileType type) => type switch
        {
            ProfileType.Personal => PersonalTypeId,
            ProfileType.Assistant => AssistantTypeId,
            ProfileType.Substitute => SubstituteTypeId,
            ProfileType.Successor => SuccessorTypeId,
            _ => throw new ArgumentOutOfRangeException(nameof(type)),
        };

        public static Profile CreatePersonal(Employee employee, Appointment appointment) =>
            new Profile(ProfileType.Personal, employee, appointment);

        /// <summary>
        /// Uses the appointment's own employee as the real employee, so RealEmployee and Employee
        /// refer to the same object.
        /// </summary>
        public static Profile CreatePersonal(Appointment appointment) =>
            new Profile(ProfileType.Personal, appointment.Employee, appointment);

        public static Profile CreateSubstitute(Employee employee, Appointment appointment) =>
            new Profile(ProfileType.Substitute, employee, appointment);

        public static Profile CreateAssistant(Employee employee, Appointment appointment) =>
            new Profile(ProfileType.Assistant, employee, appointment);

        public static Profile CreateSuccessor(Employee employee, Appointment appointment) =>
            new Profile(ProfileType.Successor, employee, appointment);

        /// <summary>
        /// Combines the real employee id, the appointment id and the type constant with the Xor
        /// extension, so two profiles built from the same three inputs get the same Id and compare
        /// equal.
        /// </summary>
        public static Guid GenerateId(ProfileType type, Guid realEmployeeId, Guid appointmentId) =>
            realEmployeeId.Xor(appointmentId).Xor(GetTypeId(type));

        public Profile(ProfileType type, Employee realEmployee, Appointment appointment)
        {
            Id = GenerateId(type, realEmployee.Id, appointment.Id);
            Type = type;
            RealEmployee = realEmployee;
            Appointment = appointment;
        }

        public Profile()
        {
            // Для ORM
        }
    }
}

using Demands.Core.Model.Extensions;

namespace Demands.Core.Model.Organization
{
    /// <summary>
    /// Сотрудник.
    /// </summary>
    public class Employee : Entity, IEmployee
    {
        /// <summary>
        /// Chains the parameterless constructor so all collections are created before the id is
        /// set.
        /// </summary>
        public Employee(Guid id) : this ()
        {
            this.Id = id;
        }
        
        public Employee()
        {
            Appointments = new List<Appointment>();
            Phones = new List<string>();
            Locations = new List<string>();
            LaborProtectionCertificates = new List<LaborProtectionCertificate>();
            Contracts = new List<EmployeeContract>();
            GranterProcurations = new List<Procuration>();
            ProxyProcurations = new List<Procuration>();
            // An empty array, so the collection cannot be added to until it is replaced.
            DigitalSignatures = Array.Empty<EmployeeDigitalSignature>();
            FacsimileByPhrase = new Dictionary<string,Facsimile>();
        }
        
        /// <summary>
        /// Внешний идентификатор.
        /// </summary>
        public string? ExternalId { get; set; }

        /// <summary>
        /// Имя.
        /// </summary>
        public string FirstName { get; set; } = null!;

        /// <summary>
        /// Отчество.
        /// </summary>
        public string? MiddleName { get; set; }

        /// <summary>
        /// Фамилия.
        /// </summary>
        public string LastName { get; set; } = null!;

        /// <summary>
        /// Электронная почта.
        /// </summary>
        public string? Email { get; set; }

        /// <summary>
        /// Дата рождения.
        /// </summary>
        public DateTime? DateOfBirth { get; set; }

        /// <summary>
        /// Пол.
        /// </summary>
        public Gender Gender { get; set; }
        
        /// <summary>
        /// Допуск по секретности.
        /// </summary>
        public SecurityClearance SecurityClearance { get; set; }

        /// <summary>
        /// Табельный номер. Поле является устаревшим, используйте для этого <see cref="Appointment.TabelNumber"/>.
        /// </summary>
        [Obsolete("Use Appointment.TabelNumber")]
        public string? TabelNumber { get; set; }

        /// <summary>
        /// СНИЛС.
        /// </summary>
        public string? Snils { get; set; }

        /// <summary>
        /// Телефоны.
        /// </summary>
        public List<string> Phones { get; set; }

        /// <summary>
        /// Места работы.
        /// </summary>
        public List<string> Locations { get; set; }

        /// <summary>
        /// Идентификатор учетной записи в AD.
        /// </summary>
        public Guid? DomainId { get; set; }

        /// <summary>
        /// Логин в домене.
        /// </summary>
        public string? DomainLogin { get; set; }

        /// <summary>
        /// Факсимиле.
        /// </summary>
        public Facsimile? Facsimile { get; set; }

        /// <summary>
        /// Факсимиле по преамбуле
        /// </summary>
        public IReadOnlyDictionary<string, Facsimile> FacsimileByPhrase { get; set; }

        /// <summary>
        /// Ссылка на аватар файлового хранилища.
        /// </summary>
        public string? AvatarUrl { get; set; }

        /// <summary>
        /// Может ли пользователь видеть аватары.
        /// Параметр хранится в настройках пользователя, но к сожалению нужен нам в сессии для парного ниже свойства.
        /// </summary>
        public bool CanViewAvatars { get; set; }

        /// <summary>
        /// Основное назначение.
        /// </summary>
        public Appointment? MainAppointment { get; set; }

        /// <summary>
        /// Назначения.
        /// </summary>
        public List<Appointment> Appointments { get; set; }

        /// <summary>
        /// Допуски по ОТ.
        /// </summary>
        public List<LaborProtectionCertificate> LaborProtectionCertificates { get; set; }

        /// <summary>
        /// Договоры с работником.
        /// </summary>
        public List<EmployeeContract> Contracts { get; set; }

        /// <summary>
        /// Доверенности сотрудника.
        /// </summary>
        public List<Procuration> GranterProcurations { get; set; }

        /// <summary>
        /// Доверенности сотрудника, на основании которых этот сотрудник действует.
        /// </summary>
        public List<Procuration> ProxyProcurations { get; set; }

        /// <summary>
        /// Подпиась сотрудника
        /// </summary>
        public IReadOnlyCollection<EmployeeDigitalSignature> DigitalSignatures { get; set; }

        /// <summary>
        /// Уволенное значение.
        /// </summary>
        public bool IsFired => MainAppointment == null;

        /// <summary>
        /// Uses the full name from an extension method.
        /// </summary>
        public override string ToString() => this.GetFullName();

        /// <summary>
        /// First contract with this external id, or null; a null argument matches contracts without
        /// one.
        /// </summary>
        public EmployeeContract? GetContractByExternalId(string externalId) =>
            Contracts.FirstOrDefault(x => x.ExternalId == externalId);
    }
}

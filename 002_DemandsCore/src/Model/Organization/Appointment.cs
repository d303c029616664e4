using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Core.Model.Organization
{
    /// <summary>
    /// Назначение.
    /// </summary>
    public class Appointment : Entity
    {
        /// <summary>
        /// Chains the parameterless constructor, then sets only the id.
        /// </summary>
        public Appointment(Guid id) : this()
        {
            Id = id;
        }
        
        public Appointment()
        {
        }
        
        /// <summary>
        /// Own personnel number; when blank the employee's is used instead.
        /// </summary>
        private string? _tabelNumber;

        /// <summary>
        /// Внешний идентификатор.
        /// </summary>
        public string? ExternalId { get; set; }

        /// <summary>
        /// Сотрудник.
        /// </summary>
        public Employee Employee { get; set; } = null!;

        /// <summary>
        /// Идентификатор штатной единицы.
        /// </summary>
        public Guid StaffPositionId { get; set; }

        /// <summary>
        /// Наименование должности.
        /// </summary>
        public string PostName { get; set; } = null!;

        /// <summary>
        /// Краткое наименование должности.
        /// </summary>
        public string? ShortPostName { get; set; }

        /// <summary>
        /// Категория назначения.
        /// </summary>
        public string? Category { get; set; }

        /// <summary>
        /// Дата начала назначения.
        /// </summary>
        public DateTime From { get; set; }

        /// <summary>
        /// Дата окончания назначения, пустое значение если назначение не прекращено.
        /// </summary>
        public DateTime? To { get; set; }

        /// <summary>
        /// Длинные часы.
        /// </summary>
        public bool IsLongHours { get; set; }

        /// <summary>
        /// Активно ли назначение.
        /// </summary>
        public bool IsActive => To == null;

        /// <summary>
        /// Признак временного назначения.
        /// </summary>
        public bool IsTemporary { get; set; }

        /// <summary>
        /// Подразделение в котором находится назначение. Может быть не верхнего уровня.
        /// </summary>
        public OrgUnit? OperationOrgUnit { get; set; }

        /// <summary>
        /// Подразделение к которому относится назначение, топ уровень орг. структуры.
        /// </summary>
        public OrgUnit? OrgUnit => OperationOrgUnit?.HiLevelOrgUnit;

        /// <summary>
        /// Основное ли назначение у сотрудника.
        /// </summary>
        public bool IsMain => ReferenceEquals(Employee.MainAppointment, this);

        /// <summary>
        /// Является ли начальником.
        /// </summary>
        public bool IsManager { get; set; }

        /// <summary>
        /// Табельный номер. Если задан, то параметр сотрудника <see cref="Organization.Employee.TabelNumber"/> не используется.
        /// </summary>
        public string TabelNumber
        {
            // Blank own value falls back to the employee's obsolete number, then to empty, so the
            // getter never returns null.
            get => !string.IsNullOrWhiteSpace(_tabelNumber) ? _tabelNumber : Employee.TabelNumber ?? string.Empty;
            set => _tabelNumber = value;
        }

        public EmployeeContract? EmployeeContract { get; set; }

        public override string ToString() => $"{Employee} ({PostName})";
    }
}

using Demands.Common;

namespace Demands.Core.Model.Organization;

/// <summary>
/// Доверенность на предстательство от Сотрудника Организации Granter, к Сотруднику этой же организации Proxy
/// </summary>
public class Procuration : Entity
{
    /// <summary>
    /// Внешний номер доверенности (бумажный документ), присвоенный ОГВ
    /// </summary>
    public string? Number { get; set; }

    /// <summary>
    /// Внутренний номер доверенности (бумажный документ), присвоенный СПД
    /// </summary>
    public string? InternalNumber { get; set; }

    /// <summary>
    /// Дата выдачи доверенности (бумажный документ)
    /// </summary>
    public DateTime IssueDate { get; set; }

    /// <summary>
    /// Дата окончания действия
    /// </summary>
    public DateTime? ExpirationDate { get; set; }

    /// <summary>
    /// Дата аннулирования доверенности
    /// </summary>
    public DateTime? RevocationDate { get; set; }

    /// <summary>
    /// Дата и время снятия Доверенности с действия (может быть датой в будущем)
    /// </summary>
    public DateTime? DeactivationTime { get; set; }

    /// <summary>
    /// Id сохранённого бинарного файла с самой доверенностью (бумажный документ)
    /// </summary>
    /// <remarks>
    /// Нечитаемая доверенность - содержит только отсканированную копию бумажного документа
    /// </remarks>
    public Guid? ProofFileId { get; set; }

    /// <summary>
    /// Id сохранённого бинарного файла с подписью доверенности Granter-ом (Ответственный сотрудник организации - источник доверенности) (бумажный документ)
    /// </summary>
    public Guid? GranterSignatureFileId { get; set; }

    /// <summary>
    /// Электронная подпись
    /// </summary>
    /// <remarks>
    /// Читаемая доверенность - содержит информацию о сертификате ЭП
    /// </remarks>
    public EmployeeDigitalSignature? DigitalSignature { get; set; }

    /// <summary>
    /// Организация-источник полномочий
    /// </summary>
    public OrgUnit? GranterOrganization { get; set; }

    /// <summary>
    /// Сотрудник, выдавший доверенность
    /// </summary>
    public Employee? Granter { get; set; }

    /// <summary>
    /// Наделяемый полномочиями сотрудник
    /// </summary>
    public Employee? Proxy { get; set; }

    /// <summary>
    /// Серийный номер сертификата ЭП (16-й формат)
    /// </summary>
    /// <remarks>
    /// В доверенности, напечатанной на бумаге, эта информация будет отсутствовать
    /// </remarks>
    public string? DigitalSerialNumber => DigitalSignature?.SerialNumber;

    /// <summary>
    /// Список полномочий, предоставляемых доверенно лицу
    /// </summary>
    public IReadOnlyCollection<ProcurationAuthority> Authorities { get; set; } = [];

    /// <summary>
    /// Срок действия истек
    /// </summary>
    public bool IsExpired => ExpirationDate < SystemTime.Today;

    /// <summary>
    /// Доверенность действительна
    /// </summary>
    public bool IsActive => IssueDate <= SystemTime.Today
                            && !IsExpired
                            && !RevocationDate.HasValue
                            && !(DeactivationTime <= SystemTime.Now);

    /// <summary>
    /// Машиночитаемая доверенность (содержит список полномочий)
    /// </summary>
    public bool IsMachineReadable => Authorities.Any();

    /// <summary>
    /// Явные права доступа к экземпляру, помимо доступа по умолчанию
    /// </summary>
    public IReadOnlyCollection<Employee> ManualAccessList { get; set; } = [];

    /// <summary>
    /// Сотрудники, имеющие доступ по умолчанию
    /// </summary>
    public List<Employee> GetDefaultAccessList() => [Granter, Proxy ];

    /// <summary>
    /// Проверка права сотрудника на доступ к доверенности
    /// </summary>
    public bool IsAccessibleTo(Employee employee) =>
        ManualAccessList.Contains(employee) || GetDefaultAccessList().Contains(employee);

    /// <summary>
    /// Проверка, имеет ли сотрудник доступ к доверенности по умолчанию
    /// </summary>
    public bool IsAccessibleByDefaultTo(Employee employee) => GetDefaultAccessList().Contains(employee);
}

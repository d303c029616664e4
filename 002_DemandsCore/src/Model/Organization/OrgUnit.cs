using System.Diagnostics.CodeAnalysis;
using Demands.Common;
using Demands.Core.Model.Extensions;

namespace Demands.Core.Model.Organization;

/// <summary>
/// Организация
/// </summary>
public class OrgUnit : Entity
{
    /// <summary>
    /// Инициализация
    /// </summary>
    public OrgUnit()
    {
        // Both collections start empty rather than null. An empty Locations means the unit does
        // not depend on a location.
        WorkSchedules = Array.Empty<WorkSchedule>();
        Locations = [];
    }

    /// <summary>
    /// Инициализация
    /// </summary>
    public OrgUnit(Guid id) : this()
    {
        // The parameterless constructor runs first, so an OrgUnit created with an id still gets
        // empty schedules and locations.
        Id = id;
    }

    /// <summary>
    /// Идентификатор связи держателя доступа
    /// </summary>
    public static readonly Guid AccessHolderXorId = Guid.Parse("{C10BF7E0-B4CF-4C68-AAD5-1E160DD600FA}");

    /// <summary>
    /// ID Элемента оргструктуры в кадровом ЦОТ
    /// </summary>
    public string? ExternalId { get; set; }

    /// <summary>
    /// Полное наименование организации или подразделения
    /// </summary>
    [DisallowNull]
    public string? Name { get; set; }

    /// <summary>
    /// Отображаемое наименование организации или подразделения
    /// <br/>
    /// В наименовании организации в скобках указывается тип. Наименование подразделения
    /// выводится без учета типа и без пробела между типом (если он есть) и наименованием
    /// подразделения
    /// </summary>
    [DisallowNull]
    public string? DisplayName { get; set; }

    /// <summary>
    /// Полное отображаемое наименование организации или подразделения
    /// <br/>
    /// Если это подразделение - то наименование головной Организации в скобках + краткое
    /// наименование Подразделения
    /// </summary>
    [DisallowNull]
    public string? FullDisplayName { get; set; }

    /// <summary>
    /// Головная организация
    /// </summary>
    public OrgUnit? OrganizationOrgUnit { get; set; }

    /// <summary>
    /// Краткое наименование Подразделения, или Короткое наименование Организации для
    /// обращения внутри организации
    /// </summary>
    public string? ShortName { get; set; }

    /// <summary>
    /// Алфавиный идентификатор подразделения (код)
    /// </summary>
    public string? Number { get; set; }

    /// <summary>
    /// Тип организации. "Организация"/"Подразделение"/"Рабочая группа"
    /// </summary>
    public string? Type { get; set; }

    /// <summary>
    /// Удалено
    /// </summary>
    public bool IsDeleted { get; set; }

    /// <summary>
    /// Список доверенностей организации (или подразделения)
    /// </summary>
    public List<Procuration> Procurations { get; set; } = [];

    /// <summary>
    /// Описание подразделения
    /// </summary>
    public string? Description { get; set; }

    /// <summary>
    /// Уровень (УОДО/ВОДО/ОДО) организации в системе управленческого учета.
    /// </summary>
    public OrgUnitLevel Level { get; set; }

    /// <summary>
    /// Действующая организация
    /// </summary>
    public bool IsActive => IsDeleted == false &&
                            (BossAppointment?.IsActive ?? false);

    /// <summary>
    /// ИНН
    /// </summary>
    public string? Inn { get; set; }

    /// <summary>
    /// КПП
    /// </summary>
    public string? Kpp { get; set; }

    /// <summary>
    /// ОГРН
    /// </summary>
    public string? Ogrn { get; set; }

    /// <summary>
    /// Текущее (на dataActivity) назначение сотрудника, являющегося руководителем (Котороый имеет отношение "Подчиненный <-> Должность")
    /// </summary>
    public Appointment? BossAppointment { get; set; }

    /// <summary>
    /// Есть ли у организации руководитель
    /// </summary>
    public bool HasBoss => BossAppointment != null;

    /// <summary>
    /// Руководитель (Сотрудник, который является исполнителем в BossAppointment)
    /// </summary>
    public Employee? Boss => BossAppointment?.Employee;

    /// <summary>
    /// Вышестоящая организация
    /// </summary>
    public OrgUnit? HiLevelOrgUnit { get; set; }

    /// <summary>
    /// График работы организации
    /// </summary>
    public WorkSchedule[] WorkSchedules { get; set; }

    /// <summary>
    /// Доступные локации в данной организации
    /// </summary>
    /// <remarks>
    /// Пустая коллекция - нет зависимости от локации
    /// </remarks>
    public HashSet<string> Locations { get; set; }

    /// <inheritdoc />
    public override string ToString()
    {
        // Name is marked DisallowNull but is nullable, so this can return null for a unit whose
        // name was never set.
        return Name;
    }
}

namespace Demands.Core.Model.Organization;

/// <summary>
/// Тип связи
/// </summary>
public class OrgRelationType : Entity
{
    /// <summary>
    /// Уникальный код связи
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Описание связи
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Идентификатор связи "Связь вида: "Подчиненный <-> Организация". Означает, что подчиненный назначен в данную Организацию на постоянной основе"
    /// </summary>
    public static readonly Guid CeoAppointmentAndOrgUnitId = Guid.Parse("{35D38042-CCD3-4837-A1B4-D02D3262F236}");

    /// <summary>
    /// Идентификатор связи "Представитель <-> Организация"
    /// </summary>
    public static readonly Guid RepresentativeEmployeeAndOrgUnitId = Guid.Parse("{A74492A3-0ED7-4B54-A6D0-B7DD948A33EA}");

    /// <summary>
    /// Идентификатор связи "Сотрудник <-> Организация(Рабочая группа)"
    /// </summary>
    public static readonly Guid CoordinatorEmployeeAndOrgUnitId = Guid.Parse("{F7E7A565-E235-4EDB-BDAB-89CB785F9708}");

    /// <summary>
    /// Идентификатор отношения Сотрудник <-> Организация(Роль)"
    /// </summary>
    public static readonly Guid RoleEditorEmployeeAndOrgUnitId = Guid.Parse("{58A6F9BA-37FA-4DB2-A080-E532D7B1315A}");

    /// <summary>
    /// Идентификатор отношения "Замещающий сотрудник <-> Замещаемая должность в организации"
    /// </summary>
    public static readonly Guid SuccessorEmployeeAndAppointmentId = Guid.Parse("{9734F654-8AC0-4EE1-AC1E-FBEADC55DE70}");

    /// <summary>
    /// Идентификатор отношения "Персональный помощник  <-> Руководитель должности"
    /// </summary>
    public static readonly Guid AssistantEmployeeAndAppointmentId = Guid.Parse("D76172FA-E918-49A7-8126-3489E940E141");

    /// <summary>
    /// Идентификатор отношения "Сотрудник <-> Доверенность" (получатель)
    /// </summary>
    /// <remarks>
    /// Дублирует отношения из Granter и Proxy сотрудников
    /// </remarks>
    public static readonly Guid AccessReceiverEmployeeAndProcurationId = Guid.Parse("3FF90FA5-EEDD-4807-93E6-E2180BE10F5D");

    /// <summary>
    /// Идентификатор отношения "Сотрудник <-> Группа организаций"
    /// </summary>
    public static readonly Guid OrgGroupEditorId = Guid.Parse("B543AD94-2DCF-4278-8068-8C66666286EC");

    /// <summary>
    /// Стабильные связи
    /// </summary>
    public static readonly Guid[] WellKnownIds =
    [
        CeoAppointmentAndOrgUnitId,
        RepresentativeEmployeeAndOrgUnitId,
        CoordinatorEmployeeAndOrgUnitId,
        RoleEditorEmployeeAndOrgUnitId,
        SuccessorEmployeeAndAppointmentId,
        AssistantEmployeeAndAppointmentId,
        AccessReceiverEmployeeAndProcurationId,
        OrgGroupEditorId
    ];

    /// <summary>
    /// Идентификаторы связей сотрудник-организация, редактировать сотрудников можно только в рамках УОДО
    /// </summary>
    public static readonly IReadOnlyCollection<Guid> AllowEmployeesOnlyFromOrgUnitIds =
        new HashSet<Guid>
        {
            CoordinatorEmployeeAndOrgUnitId,
            RoleEditorEmployeeAndOrgUnitId
        };

    /// <summary>
    /// Идентификаторы типов связей, прямое редактирование! пользователем
    /// чтобы сотрудники не могли добавлять себя в любую роль и/или представительство
    /// </summary>
    /// <remarks>
    /// При этом нельзя удалить все роли/представительства, иначе будет TimeKeeping not available
    /// </remarks>
    public static readonly IReadOnlyCollection<Guid> EditableRelationTypesIds = new HashSet<Guid>
    {
        RepresentativeEmployeeAndOrgUnitId, // кадровый ЦОТ
        RoleEditorEmployeeAndOrgUnitId, // область видимости
        CoordinatorEmployeeAndOrgUnitId // УОДО
    };
}

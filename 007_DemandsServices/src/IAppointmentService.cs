using Demands.Core.Model.Organization;

namespace Demands.Services;

/// <summary>
/// Сервис назначений (должностей работников) оргструктуры.
/// </summary>
public interface IAppointmentService
{
    /// <summary>
    /// Получить назначение по UID.
    /// </summary>
    public Appointment Get(Guid id);

    /// <summary>
    /// Назначения с указанными UID; неизвестные UID пропускаются.
    /// </summary>
    public List<Appointment> Get(IEnumerable<Guid> ids);

    public List<Appointment> GetAll();

    /// <summary>
    /// Назначения подразделения (без дочерних подразделений).
    /// </summary>
    public List<Appointment> GetByOrgUnit(Guid orgUnitId);

    /// <summary>
    /// Назначения подразделения вместе с его дочерними подразделениями.
    /// </summary>
    public List<Appointment> GetAllByOrgUnit(Guid orgUnitId);

    /// <summary>
    /// Назначения операционного подразделения.
    /// </summary>
    public List<Appointment> GetByOperationOrgUnit(Guid orgUnitId);

    public List<Appointment> GetAllByStaffPosition(Guid staffPositionId);

    /// <summary>
    /// Руководители подразделения.
    /// </summary>
    public List<Appointment> GetManagers(Guid orgUnitId);

    /// <summary>
    /// Заместители руководителя подразделения.
    /// </summary>
    public List<Appointment> GetBossDeputies(Guid orgUnitId);

    /// <summary>
    /// Руководители назначения, от непосредственного вверх.
    /// </summary>
    public List<Appointment> GetSupervisors(Guid appointmentId);

    /// <summary>
    /// Руководители всех указанных назначений, без повторов.
    /// </summary>
    public List<Appointment> GetSupervisors(IEnumerable<Guid> appointmentIds);

    public List<Appointment> GetSubordinates(Guid appointmentId);

    /// <summary>
    /// Подразделения, которыми руководит назначение.
    /// </summary>
    public List<OrgUnit> GetOrgUnitSubordinates(Guid appointmentId);

    /// <summary>
    /// Подчинено ли подразделение назначению.
    /// </summary>
    public bool IsSubordinateOf(OrgUnit orgUnit, Appointment appointment);

    public bool IsSupervisorOf(Appointment supervisor, Appointment appointment);

    public List<Appointment> GetSecretaries(Guid appointmentId);

    /// <summary>
    /// Руководитель, при котором назначение состоит секретарём; null, если не секретарь.
    /// </summary>
    public Appointment? GetSecretaryBoss(Guid appointmentId);

    public bool IsTopManager(Appointment appointment);
}

using Demands.Core.Model.Organization;

namespace Demands.Services;

/// <summary>
/// Сервис оргштрукутры.
/// </summary>
public interface IOrgUnitService
{
    /// <summary>
    /// Получить подразделение по UID.
    /// Если не найдено, кидает NotFoundElemenetException.
    /// </summary>
    public OrgUnit Get(Guid id);

    /// <summary>
    /// Попытка получить подразделение по UID.
    /// </summary>
    public bool TryGet(Guid id, out OrgUnit orgUnit);

    /// <summary>
    /// Reports whether an org unit with this id exists, without throwing like Get.
    /// </summary>
    public bool Contains(Guid id);

    /// <summary>
    /// Получить руководителя для подразделения. Если не найдено, кидает NotFoundElemenetException.
    /// </summary>
    public Appointment GetRequiredBoss(Guid orgUnitId);

    /// <summary>
    /// Получить подразделение по UID. Если не найдено, возвращает null.
    /// </summary>
    public OrgUnit? GetOrNull(Guid id);

    /// <summary>
    /// Finds an organisation by INN; the KPP is optional and only narrows the match when given.
    /// </summary>
    public OrgUnit GetOrganization(string inn, string? kpp = null);

    public IReadOnlyCollection<OrgUnit> GetOrganizations();

    /// <summary>
    /// Returns the single top node of the org unit tree.
    /// </summary>
    public OrgUnit GetRoot();

    public List<OrgUnit> Get(IEnumerable<Guid> orgUnitsIds);

    public List<OrgUnit> GetChildren(Guid orgUnitId);

    /// <summary>
    /// Descendants cover the whole subtree, while GetChildren returns only the direct level.
    /// </summary>
    public List<OrgUnit> GetDescendants(Guid orgUnitId);

    public List<OrgUnit> GetAncestors(Guid orgUnitId);

    /// <summary>
    /// Nullable because the root has no parent.
    /// </summary>
    public OrgUnit? GetParent(Guid orgUnitId);

    public List<OrgUnit> GetAll();

    /// <summary>
    /// Возвращает список оргюнитов, отображаемых в дереве оргструктуры: подразделения и группы, но не организации и не осн отделения
    /// </summary>
    public List<OrgUnit> GetMiddleOrTop();
}

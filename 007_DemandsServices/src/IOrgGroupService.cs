using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Services;

/// <summary>
/// Сервис групп оргструктуры.
/// </summary>
public interface IOrgGroupService
{
    /// <summary>
    /// Получить группу по UID. Если не найдена, возвращает null.
    /// </summary>
    public OrgGroup? Get(Guid id);

    public bool Exists(Guid id);

    public Task Create(OrgGroup orgGroup);

    public Task Edit(OrgGroup orgGroup);

    /// <summary>
    /// Состав группы: подразделения, назначения, работники и UID держателей.
    /// </summary>
    public OrgGroupComposition GetComposition(OrgGroup orgGroup);

    public OrgGroupComposition GetComposition(Guid orgGroupId);

    /// <summary>
    /// Есть ли среди держателей группы кто-либо из указанных (UID назначений или подразделений).
    /// </summary>
    public bool CheckGroupHasAnyHolder(OrgGroup orgGroup, IEnumerable<Guid> holderIds);

    /// <summary>
    /// Может ли работник скачивать документ с ограниченным доступом.
    /// </summary>
    public bool CanDownloadRestrictiveDocument(Document document, Employee employee);
}

namespace Demands.Core.Model.WellKnown;

/// <summary>
/// Идентификаторы предопределённых орггрупп, которые заводятся начальными данными (seed).
/// </summary>
public static class OrgGroups
{
    /// <summary>
    /// Сборщики факсимиле.
    /// </summary>
    public static readonly Guid FacsimileCollectorsId = new("50000000-0000-0000-0000-000000000001");

    /// <summary>
    /// Ответственные за замещения.
    /// </summary>
    public static readonly Guid SubstitutionResponsiblesId = new("50000000-0000-0000-0000-000000000002");

    /// <summary>
    /// Сотрудники, которым разрешено скачивать документы с ограниченным доступом.
    /// </summary>
    public static readonly Guid DownloadingRestrictiveDocumentsId = new("50000000-0000-0000-0000-000000000003");
}

namespace Demands.Core.Model.WellKnown;

/// <summary>
/// Идентификаторы, известные коду заранее: штатные должности и подразделения оргструктуры, на которые
/// опираются правила (в примере оргструктуры они заведены под этими идентификаторами), и соль для
/// производных идентификаторов.
/// </summary>
public static class WellKnown
{
    /// <summary>
    /// Штатная должность генерального директора.
    /// </summary>
    public static readonly Guid CEOStaffPositionId = new("20000000-0000-0000-0000-000000000001");

    /// <summary>
    /// Штатная должность первого заместителя генерального директора.
    /// </summary>
    public static readonly Guid CEOFirstDeputyStaffPositionId = new("20000000-0000-0000-0000-0000000000f1");

    /// <summary>
    /// Штатная должность начальника военного представительства.
    /// </summary>
    public static readonly Guid MilitaryRepresentativeChiefStaffPositionId = new("20000000-0000-0000-0000-0000000000f2");

    /// <summary>
    /// Подразделения администрации: в склонениях вместо их названия берётся описание подразделения.
    /// </summary>
    public static readonly IReadOnlySet<Guid> AdministrationDepartmentsIds = new HashSet<Guid>
    {
        new("10000000-0000-0000-0000-000000000001"),
    };

    /// <summary>
    /// Соль, с которой из идентификатора слота получается идентификатор задачи исполнения (Xor).
    /// </summary>
    public static readonly Guid ImplementationTaskXorId = new("6f1c1d3e-2b7a-4c55-9a0e-7d2b8c4e9f10");
}

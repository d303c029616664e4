namespace Demands.Core.Model.Organization.OrgGroups;

/// <summary>
/// Компонент группы организаций
/// </summary>
/// <remarks>
/// Группа выражается в виде логического выражения. Компонент представляет собой набор
/// токенов, соединенных операцией логическим ИЛИ и имеющих конкретный смысл. Сами группы
/// соединяются между собой аналогичным образом - операцией ИЛИ. При этом в случае
/// необходимости возможно принудительное указание отрицательного значения токена.
/// </remarks>
public sealed class OrgGroupComponent
{
    /// <summary>
    /// Тип компонента группы организаций
    /// </summary>
    public required OrgGroupComponentType Type { get; set; }

    /// <summary>
    /// Токены
    /// </summary>
    public List<OrgToken> Tokens { get; set; } = [];
}

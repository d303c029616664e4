namespace Demands.Core.Model.Organization.OrgGroups;

/// <summary>
/// Группа организаций в системе управления и учета
/// </summary>
public sealed class OrgGroup : Entity
{
    /// <summary>
    /// Наименование группы
    /// </summary>
    public required string Name { get; set; }

    /// <summary>
    /// Описание группы
    /// </summary>
    public string Description { get; set; } = string.Empty;

    /// <summary>
    /// Удалено
    /// </summary>
    public bool IsDeleted { get; set; }

    /// <summary>
    /// Тип группы организаций
    /// </summary>
    public OrgGroupType Type { get; set; }

    /// <summary>
    /// Токены, слагающие область видимости группы
    /// </summary>
    public List<OrgGroupComponent> Components { get; set; } = [];

    /// <summary>
    /// Доступные в текущем пользователю типы компонентов для создания группы
    /// </summary>
    public OrgGroupComponentType[] AvailableComponentTypes { get; set; } = [];

    /// <inheritdoc />
    public override string ToString() => Name;
}

using Demands.Core.Model.Search;

namespace Demands.Core.Model.Organization.OrgGroups;

/// <summary>
/// Токен упрощенного поиска по группам организаций
/// </summary>
public class OrgToken : ValueObject, IToken
{
    public OrgToken(long id, TokenDefinition definition, bool isNegative = false, string? text = null)
    {
        Id = id;
        IsNegative = isNegative;
        Definition = definition;
        Text = text;
    }

    /// <inheritdoc />
    public long Id { get; set; }

    /// <summary>
    /// Токен объявлен отрицательным - всегда общее И
    /// </summary>
    public bool IsNegative { get; set; }

    /// <summary>
    /// Тип связи
    /// </summary>
    public TokenDefinition Definition { get; set; }

    /// <summary>
    /// Explicit implementation: code working through IToken sees the definition's name, while the
    /// class itself exposes the full object.
    /// </summary>
    string IToken.Definition => Definition.Name;

    /// <inheritdoc />
    public string? Text { get; set; }

    /// <summary>
    /// Text takes no part in equality, so tokens that differ only in text are equal.
    /// </summary>
    protected override IEnumerable<object?> GetAtomicValues()
    {
        yield return Id;
        yield return Definition;
        yield return IsNegative;
    }
}

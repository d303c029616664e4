using System.Text;
using Demands.Common;

namespace Demands.Core.Model.Organization;

/// <summary>
/// Факсимиле. Представляет собой svg с подписью.
/// </summary>
/// <remarks>
/// Содержит характеристики подписи: отступ от базовой линии и размеры подписи.
/// </remarks>
public class Facsimile : ValueObject
{
    /// <summary>
    /// Svg-файл с подписью
    /// </summary>
    public byte[]? Value { get; set; }

    /// <summary>
    /// Svg-файл с подписью в виде строки
    /// </summary>
    public string ValueAsHtml => Encoding.UTF8.GetString(Value!);

    /// <summary>
    /// Отступ подписи от базовой линии
    /// </summary>
    public double Baseline { get; set; }

    /// <summary>
    /// Ширина подписи в пикселях
    /// </summary>
    public double Width { get; set; }

    /// <summary>
    /// Высота подписи в пикселях
    /// </summary>
    public double Height { get; set; }

    /// <summary>
    /// Equality is by content: two facsimiles match only when the same SVG bytes and all three
    /// dimensions agree. How a byte array compares depends on the ValueObject base.
    /// </summary>
    protected override IEnumerable<object?> GetAtomicValues()
    {
        yield return Value;
        yield return Baseline;
        yield return Width;
        yield return Height;
    }
}

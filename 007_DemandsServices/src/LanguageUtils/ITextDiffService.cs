namespace Demands.Services.LanguageUtils;

/// <summary>
/// Выполняет сравнение текста и выделяет отличия.
/// </summary>
public interface ITextDiffService
{
    /// <summary>
    /// Сравнивает строки и выделяет различающиеся символы.
    /// </summary>
    /// <returns>
    /// Строка, содержащая символы обоих исходных строк с выделением одинаковых и различных элементов.
    /// По умолчанию различия выделяются жирным (теги <strong>), а вставки - курсивом (теги <i>).
    /// </returns>
    string Diff(string oldText, string newText);
}

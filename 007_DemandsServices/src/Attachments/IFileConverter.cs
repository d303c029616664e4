using Demands.Core.Model;

namespace Demands.Services.Attachments;

/// <summary>
/// Конвертер для поддерживаемых расширений вложений
/// </summary>
/// <remarks>
/// Данный интерфейс используется для создания конвертеров, преобразующих файлы разных форматов в формат PDF
/// </remarks>
public interface IFileConverter
{
    /// <summary>
    /// Метод для получения поддерживаемых расширений
    /// </summary>
    /// <returns>Массив строк: поддерживаемые расширения </returns>
    /// <example>{doc, docx}</example>
    string[] GetConvertibleExtensions();

    /// <summary>
    /// Checks one attachment, while GetConvertibleExtensions gives the extension list; converters
    /// are expected to keep these two consistent.
    /// </summary>
    bool CanConvertToPdf(IAttachment attachment);

    /// <summary>
    /// Метод, конвертирующий файл соответствующего формата в формат PDF
    /// </summary>
    /// <param name="file">Файл</param>
    /// <returns>Результат конвертации</returns>
    Stream ConvertToPdf(AttachmentFile file);
}

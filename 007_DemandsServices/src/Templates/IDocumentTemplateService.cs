using Demands.Core.Model.Documents;

namespace Demands.Services.Templates;

/// <summary>
/// Renders a document template to a stream.
/// </summary>
public interface IDocumentTemplateService
{
    /// <summary>
    /// Формирует файл согласно шаблону. Формат зависит от реализации.
    /// </summary>
    Task<Stream> GetPdfAsync(IDocumentTemplate template, CancellationToken ct = default);
}

/*
 * Declares the rendering calls that turn a Template, an IDocumentTemplate, or a Document plus a
 * template name into PDF, landscape PDF, DOCX, XLSX or HTML output, returned as a Stream or, for
 * HTML, as a string.
 */
using Demands.Core.Model.Documents;
using System.IO;

namespace Demands.Services.Templates;

public interface ITemplateRenderer
{
    Task<Stream> GetPDF(Template template, CancellationToken ct = default);
    Task<Stream> GetPDF(IDocumentTemplate template, CancellationToken ct = default);
    Task<Stream> GetPDF(Document document, string template, CancellationToken ct = default);
    /// <summary>
    /// Same inputs as the overload above, plus a PdfRenderOptions argument.
    /// </summary>
    Task<Stream> GetPDF(Document document, string template, PdfRenderOptions options, CancellationToken ct = default);
    Task<Stream> GetLandscapePDF( Document document, string template, CancellationToken ct = default);
    Task<Stream> GetLandscapePDF(Template template, CancellationToken ct = default);
    Task<Stream> GetDOCX(Document document, string template, CancellationToken ct = default);
    /// <summary>
    /// Takes the template content as a stream from the caller, along with its name.
    /// </summary>
    Task<Stream> GetDOCX(Document document, string templateName, Stream templateFile, CancellationToken ct = default);
    Task<Stream> GetDOCXAndConvertToPDF(Document document, string template, CancellationToken ct = default);
    Task<Stream> GetDOCXAndConvertToPDF(Document document, string templateName, Stream templateFile, CancellationToken ct = default);
    Task<Stream> GetDOCX(Template template, CancellationToken ct = default);
    Task<Stream> GetDOCXTemplateFile(string template, CancellationToken ct = default);
    Task<string> GetHTML(Template template, CancellationToken ct = default);
    /// <summary>
    /// Unlike the other members, this overload takes no CancellationToken.
    /// </summary>
    Task<string> GetHTML(Document document, string template);
    Task<Stream> GetXLSX( Document document, string template, CancellationToken ct = default);
}

/*
 * Renders print templates: a Razor view produces HTML, and the HTML-to-PDF converter turns it into
 * a PDF stream with a title and page orientation. Template overloads take the view name from the
 * template and use its document as the model when it has one. Document overloads take the view
 * name as a string. Every Word and Excel member always throws NotSupportedException.
 */
using Demands.Core.Model.Documents;
using Demands.Printing.DinkToDPF;
using Demands.Services.Templates;
using Demands.Templates.Extensions;

namespace Demands.Templates
{
    /// <summary>
    /// Renders a template through the Razor view named after it (Template.Name, or the name given
    /// with a document) and turns the HTML into a PDF with the HTML-to-PDF converter. The view's
    /// model is the template's document; the template itself is in ViewData["template"].
    /// </summary>
    public class TemplateRenderer : ITemplateRenderer
    {
        private readonly RazorViewRenderer _views;
        private readonly IHtmlToPdfConverter _htmlToPdfConverter;

        public TemplateRenderer(RazorViewRenderer views, IHtmlToPdfConverter htmlToPdfConverter)
        {
            _views = views;
            _htmlToPdfConverter = htmlToPdfConverter;
        }

        /// <summary>
        /// Renders in portrait through the private overload below, with the title from
        /// GetDisplayName.
        /// </summary>
        public Task<Stream> GetPDF(Template template, CancellationToken ct = default)
            => GetPDF(template, new PdfRenderOptions(GetDisplayName(template)));

        /// <summary>
        /// The cast needs a Template; any other IDocumentTemplate implementation throws
        /// InvalidCastException.
        /// </summary>
        public Task<Stream> GetPDF(IDocumentTemplate template, CancellationToken ct = default)
            => GetPDF((Template)template, ct);

        public Task<Stream> GetPDF(Document document, string template, CancellationToken ct = default)
            => GetPDF(document, template, new PdfRenderOptions(document.GetHtmlTitle()), ct);

        /// <summary>
        /// The HTML is rendered first, and then the converter returns the PDF stream directly.
        /// </summary>
        public async Task<Stream> GetPDF(Document document, string template, PdfRenderOptions options, CancellationToken ct = default)
            => _htmlToPdfConverter.ConvertToPDF(await GetHTML(document, template), options);

        /// <summary>
        /// Same as the document overload above, with isLandscape set and the title taken from the
        /// document.
        /// </summary>
        public Task<Stream> GetLandscapePDF(Document document, string template, CancellationToken ct = default)
            => GetPDF(document, template, new PdfRenderOptions(document.GetHtmlTitle(), isLandscape: true), ct);

        public Task<Stream> GetLandscapePDF(Template template, CancellationToken ct = default)
            => GetPDF(template, new PdfRenderOptions(GetDisplayName(template), isLandscape: true));

        /// <summary>
        /// The template serves as the model when it belongs to no document; the cast to object lets
        /// ?? combine a Document with a Template.
        /// </summary>
        public Task<string> GetHTML(Template template, CancellationToken ct = default)
            => _views.RenderAsync(template.Name, GetDocument(template) ?? (object)template, template);

        /// <summary>
        /// No template object is passed here, so the view gets only the document.
        /// </summary>
        public Task<string> GetHTML(Document document, string template)
            => _views.RenderAsync(template, document);

        /// <summary>
        /// Every Word and Excel entry point throws with the message below; only the HTML and PDF
        /// members produce output.
        /// </summary>
        public Task<Stream> GetDOCX(Document document, string template, CancellationToken ct = default)
            => throw new NotSupportedException(WordAndExcelAreNotRendered);

        public Task<Stream> GetDOCX(Document document, string templateName, Stream templateFile, CancellationToken ct = default)
            => throw new NotSupportedException(WordAndExcelAreNotRendered);

        public Task<Stream> GetDOCXAndConvertToPDF(Document document, string template, CancellationToken ct = default)
            => throw new NotSupportedException(WordAndExcelAreNotRendered);

        public Task<Stream> GetDOCXAndConvertToPDF(Document document, string templateName, Stream templateFile, CancellationToken ct = default)
            => throw new NotSupportedException(WordAndExcelAreNotRendered);

        public Task<Stream> GetDOCX(Template template, CancellationToken ct = default)
            => throw new NotSupportedException(WordAndExcelAreNotRendered);

        public Task<Stream> GetDOCXTemplateFile(string template, CancellationToken ct = default)
            => throw new NotSupportedException(WordAndExcelAreNotRendered);

        public Task<Stream> GetXLSX(Document document, string template, CancellationToken ct = default)
            => throw new NotSupportedException(WordAndExcelAreNotRendered);

        private const string WordAndExcelAreNotRendered = "Шаблоны Word и Excel не поставляются: печатные формы строятся из HTML-шаблонов";

        /// <summary>
        /// Shared by the Template overloads: it renders HTML through GetHTML and converts it with
        /// the given options.
        /// </summary>
        private async Task<Stream> GetPDF(Template template, PdfRenderOptions options)
            => _htmlToPdfConverter.ConvertToPDF(await GetHTML(template), options);

        /// <summary>
        /// Only document templates and approval-list templates carry a document; any other template
        /// gives null, so the callers fall back to the template itself.
        /// </summary>
        private static Document GetDocument(Template template) => template switch
        {
            IDocumentTemplate x => x.Document,
            IApprovementListTemplate x => x.Document,
            _ => null
        };

        /// <summary>
        /// The PDF's title: the document's number (or "Черновик"), else the template's name.
        /// </summary>
        private static string GetDisplayName(Template template) => GetDocument(template)?.GetHtmlTitle() ?? template.Name;
    }
}

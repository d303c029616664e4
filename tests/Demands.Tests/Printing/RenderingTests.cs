/*
 * Renders print templates through a ServicesHost that each test instance owns and disposes. Memo
 * builds a demand of the factory's type written by the example's accountant. The tests resolve its
 * templates through DocumentPartResolver, render them to HTML with ITemplateRenderer or on to PDF,
 * and read the PDF back with PdfPig to compare the words it extracts. The last test converts HTML
 * directly, joins two PDFs and stamps a watermark over the result.
 */
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Printing.DinkToDPF;
using Demands.Services.DocumentParts;
using Demands.Services.OrgStructure;
using Demands.Services.Templates;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Demands.Tests.Services;
using UglyToad.PdfPig;

namespace Demands.Tests.Printing;

/// <summary>
/// The print templates as the composition root joins them: a document's template resolved through its
/// type's parts, rendered by its Razor view to HTML, and on to PDF.
/// </summary>
[Collection("Service locator")]
public sealed class RenderingTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for every test and calls Dispose after it, so each test gets a
    /// fresh host.
    /// </summary>
    private readonly ServicesHost _host = new();

    public void Dispose() => _host.Dispose();

    private T Get<T>() where T : notnull => _host.Get<T>();

    /// <summary>
    /// A demand of the type its factory builds, written by Sidorov (бухгалтер 2 категории).
    /// </summary>
    private Document Memo() => new()
    {
        Type = Get<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId),
        Number = new DocumentNumber("2412", 15),
        CreateDate = new DateTime(2024, 12, 2, 10, 30, 0),
        AuthorProfile = Profile.CreatePersonal(Get<DemandsOrganizationView>().DomainLoginEmployeeMap["sidorov"].MainAppointment),
        Title = "О предоставлении отпуска",
        Text = "<p>Прошу предоставить ежегодный отпуск</p>",
        CustomFields = { ["Срок отпуска"] = "14 дней" }
    };

    /// <summary>
    /// Expects the renderer to return a MemoryStream. ToArray copies the whole buffer whatever the
    /// Position is, so the stream needs no rewinding, and it stays usable afterwards.
    /// </summary>
    private static PdfDocument Open(Stream pdf) => PdfDocument.Open(((MemoryStream)pdf).ToArray());

    /// <summary>
    /// Joins the words of all pages with single spaces, so a phrase that breaks across lines can
    /// still be matched as one string.
    /// </summary>
    private static string Words(PdfDocument pdf) => string.Join(" ", pdf.GetPages().SelectMany(p => p.GetWords()).Select(w => w.Text));

    [Fact]
    public async Task Print_template_renders_the_document_with_its_fields_to_html_and_pdf()
    {
        var template = Get<DocumentPartResolver>().ResolveDocumentTemplate(Memo());

        var html = await Get<ITemplateRenderer>().GetHTML((Template)template);
        Assert.Contains("<title>2412.15</title>", html);
        Assert.Contains("<h1>О предоставлении отпуска</h1>", html);
        Assert.Contains("<p>Прошу предоставить ежегодный отпуск</p>", html);
        Assert.Contains("Срок отпуска:", html);
        // The author line gives the post, the surname with initials, the signing verb and the
        // date.
        Assert.Contains("Автор: <span>Бухгалтер 2 категории Сидоров А.П. подписал 02.12.2024</span>", html);

        // The template resolved above is converted to PDF through the document template service;
        // the title and heading below both carry the number.
        await using var stream = await Get<IDocumentTemplateService>().GetPdfAsync(template);
        using var pdf = Open(stream);
        Assert.Equal("2412.15", pdf.Information.Title);
        Assert.Contains("Служебная записка № 2412.15 от 02.12.2024", Words(pdf));
        Assert.Contains("О предоставлении отпуска Прошу предоставить ежегодный отпуск Срок отпуска: 14 дней", Words(pdf));
    }

    [Fact]
    public async Task Approvement_list_and_text_templates_render_by_name()
    {
        var memo = Memo();
        var petrova = Get<DemandsOrganizationView>().DomainLoginEmployeeMap["petrova"].MainAppointment;
        memo.Approvement.Add(new ApprovementSlot
        {
            Document = memo,
            Owner = petrova,
            ApprovementState = ApprovementState.Approved,
            Signature = new Signature { SignerProfile = Profile.CreatePersonal(petrova), Time = new DateTime(2024, 12, 3, 9, 15, 0), Comment = "Не возражаю" }
        });

        // The approval list is resolved through the same resolver and rendered straight to PDF.
        await using var stream = await Get<ITemplateRenderer>().GetPDF(Get<DocumentPartResolver>().ResolveApprovementListTemplate(memo));
        using var pdf = Open(stream);
        // The slot's signature supplies the time to the minute and the comment, and the verb takes
        // the feminine form to agree with the signer.
        Assert.Contains("Лист согласования О предоставлении отпуска Главный бухгалтер Петрова М.С. согласовала 03.12.2024 09:15 Не возражаю", Words(pdf));

        // A template can also be rendered by name against the document itself; the text template
        // gives the text, then a block holding the custom fields.
        var text = await Get<ITemplateRenderer>().GetHTML(memo, "DocumentTextTemplate");
        Assert.Equal("<p>Прошу предоставить ежегодный отпуск</p><div class=\"document-fields\"><p>Срок отпуска: 14 дней</p></div>", text);
    }

    [Fact]
    public async Task Unknown_template_is_refused()
    {
        // An unknown template name is refused with an InvalidOperationException whose message
        // names the template.
        var e = await Assert.ThrowsAsync<InvalidOperationException>(() => Get<ITemplateRenderer>().GetHTML(Memo(), "OrderTemplate"));
        Assert.Contains("OrderTemplate", e.Message);
    }

    [Fact]
    public async Task Watermark_is_stamped_on_every_page_and_pdfs_concatenate()
    {
        // 150 paragraphs make the first PDF run to several pages, which the check on firstPages
        // confirms.
        var html = string.Concat(Enumerable.Range(1, 150).Select(i => $"<p>Пункт {i}</p>"));
        await using var first = Get<IHtmlToPdfConverter>().ConvertToPDF(html, new PdfRenderOptions());
        await using var second = Get<IHtmlToPdfConverter>().ConvertToPDF("<p>Приложение</p>", new PdfRenderOptions());
        int firstPages;
        // The first PDF is opened only to count its pages; reading it through ToArray leaves the
        // stream ready for concatenation.
        using (var firstPdf = Open(first))
        {
            firstPages = firstPdf.NumberOfPages;
        }

        var joined = new MemoryStream();
        await Get<IPdfService>().ConcatenatePdfFiles([first, second], joined);
        // Rewinds the joined stream before the watermark service reads it.
        joined.Position = 0;
        await using var stamped = await Get<IWatermarkOverlayService>().OverlayWatermarkAsync(joined,
            new WatermarkText { FirstLine = "Иванов Иван", ThirdLine = "копия" }, default);

        using var pdf = Open(stamped);
        Assert.True(firstPages > 1);
        Assert.Equal(firstPages + 1, pdf.NumberOfPages);
        // Letters are joined and spaces dropped because the watermark's text need not come out as
        // separate words. Every page, the appended one included, must carry both lines that were
        // given.
        Assert.All(pdf.GetPages(), page => Assert.Contains("ИвановИванкопия", string.Concat(page.Letters.Select(x => x.Value)).Replace(" ", "")));
        // The appended PDF's pages come last, so the final page starts with its paragraph.
        Assert.StartsWith("Приложение", string.Concat(pdf.GetPage(pdf.NumberOfPages).Letters.Select(x => x.Value)));
    }
}

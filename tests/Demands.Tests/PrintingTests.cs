using Aspose.Cells;
using ClosedXML.Excel;
using Demands.Printing.DinkToDPF;
using Demands.Services.Templates;
using Demands.Templates.Extensions;
using UglyToad.PdfPig;

namespace Demands.Tests;

public class PrintingTests
{
    private const double MmToPt = 72 / 25.4;

    private static PdfDocument Convert(string html, PdfRenderOptions options)
    {
        using var pdf = new HtmlToPdfConverter().ConvertToPDF(html, options);
        return PdfDocument.Open(((MemoryStream)pdf).ToArray());
    }

    [Fact]
    public void Pdf_carries_the_html_text_and_title_with_creator_fields_cleared()
    {
        const string html = "<html><head><title>x</title><style>p{}</style></head><body>" +
                            "<h1>Служебная записка №&nbsp;15</h1><p>Прошу предоставить отпуск &laquo;ежегодный&raquo;<br>с 01.02.2024</p></body></html>";

        using var pdf = Convert(html, new PdfRenderOptions("Записка 15"));

        var lines = pdf.GetPage(1).GetWords().GroupBy(w => Math.Round(w.BoundingBox.Bottom))
            .Select(g => string.Join(" ", g.Select(w => w.Text))).ToList();
        Assert.Equal(["Служебная записка № 15", "Прошу предоставить отпуск «ежегодный»", "с 01.02.2024"], lines);
        Assert.Equal("Записка 15", pdf.Information.Title);
        Assert.Equal("", pdf.Information.Creator ?? "");
        Assert.Equal("", pdf.Information.Producer ?? "");
    }

    [Fact]
    public void Pdf_page_follows_setup_and_orientation()
    {
        using var a4 = Convert("<p>a</p>", new PdfRenderOptions());
        using var landscape = Convert("<p>a</p>", new PdfRenderOptions(isLandscape: true));
        using var card = Convert("<p>a</p>", new PdfRenderOptions(setup: PageSetup.ID1));

        Assert.Equal((210 * MmToPt, 297 * MmToPt), (a4.GetPage(1).Width, a4.GetPage(1).Height), SizeComparer);
        Assert.Equal((297 * MmToPt, 210 * MmToPt), (landscape.GetPage(1).Width, landscape.GetPage(1).Height), SizeComparer);
        Assert.Equal((85.60 * MmToPt, 53.98 * MmToPt), (card.GetPage(1).Width, card.GetPage(1).Height), SizeComparer);
    }

    [Fact]
    public void Long_text_wraps_and_flows_onto_further_pages()
    {
        var html = string.Concat(Enumerable.Range(1, 120).Select(i => $"<p>Пункт {i} " + string.Concat(Enumerable.Repeat("текст ", 40)) + "</p>"));

        using var pdf = Convert(html, new PdfRenderOptions());

        Assert.True(pdf.NumberOfPages > 1);
        var text = string.Join(" ", pdf.GetPages().SelectMany(p => p.GetWords()).Select(w => w.Text));
        Assert.Contains("Пункт 1 текст", text);
        Assert.Contains("Пункт 120 текст", text);
    }

    [Fact]
    public void Workbook_sheet_rows_are_read_by_name_and_index()
    {
        using var source = new MemoryStream();
        using (var xl = new XLWorkbook())
        {
            xl.AddWorksheet("Пусто");
            var sheet = xl.AddWorksheet("Сотрудники");
            sheet.Cell(1, 1).Value = "ФИО";
            sheet.Cell(1, 2).Value = "Стаж";
            sheet.Cell(2, 1).Value = "Иванов И. И.";
            sheet.Cell(2, 2).Value = 7;
            sheet.Cell(4, 1).Value = "Петрова А. С.";
            sheet.Cell(4, 2).Value = 12;
            xl.SaveAs(source);
        }
        source.Position = 0;

        using var workbook = new Workbook(source);
        var rows = workbook.Worksheets.Get("Сотрудники").Cells.Rows;

        Assert.Equal(4, rows.Count);
        Assert.Equal("ФИО", rows[0][0].StringValue);
        Assert.Equal(7.0, rows[1][1].Value);
        Assert.Null(rows[2][0].Value);
        Assert.Equal("Петрова А. С.", rows[3][0].Value);
        Assert.Equal(0, workbook.Worksheets[0].Cells.Rows.Count);
    }

    [Theory]
    [InlineData(1, "1 календарный день")]
    [InlineData(3, "3 календарных дня")]
    [InlineData(5, "5 календарных дней")]
    [InlineData(11, "11 календарных дней")]
    [InlineData(14, "14 календарных дней")]
    [InlineData(21, "21 календарный день")]
    [InlineData(22, "22 календарных дня")]
    [InlineData(101, "101 календарный день")]
    [InlineData(111, "111 календарных дней")]
    [InlineData(112, "112 календарных дней")]
    [InlineData(114, "114 календарных дней")]
    [InlineData(122, "122 календарных дня")]
    public void Day_count_takes_the_russian_plural(int days, string expected)
    {
        Assert.Equal(expected, days.GetDurationString());
    }

    private static readonly IEqualityComparer<(double, double)> SizeComparer =
        EqualityComparer<(double, double)>.Create((a, b) => Math.Abs(a.Item1 - b.Item1) < 1 && Math.Abs(a.Item2 - b.Item2) < 1);
}

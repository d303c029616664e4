/*
 * Checks the HTML-to-PDF converter on its own, an Excel row source that reads a named sheet or the
 * first sheet, and the Russian plural used for counts of days. PDFs are converted in memory and
 * read back with PdfPig. Page sizes are compared in points, with a tolerance of one point on each
 * side.
 */
using Aspose.Cells;
using ClosedXML.Excel;
using Demands.Printing;
using Demands.Printing.DinkToDPF;
using Demands.Services.Templates;
using Demands.Templates.Extensions;
using UglyToad.PdfPig;

namespace Demands.Tests;

public class PrintingTests
{
    /// <summary>
    /// Points per millimetre: 72 points to the inch over 25.4 mm, so A4's 210 mm comes to about
    /// 595.3 pt.
    /// </summary>
    private const double MmToPt = 72 / 25.4;

    private static PdfDocument Convert(string html, PdfRenderOptions options)
    {
        using var pdf = new HtmlToPdfConverter().ConvertToPDF(html, options);
        // The bytes are copied out before the converter's stream is disposed when the method
        // returns.
        return PdfDocument.Open(((MemoryStream)pdf).ToArray());
    }

    [Fact]
    public void Pdf_carries_the_html_text_and_title_with_creator_fields_cleared()
    {
        using var pdf = Convert("<h1>Служебная записка</h1>", new PdfRenderOptions("Записка 15"));

        Assert.Contains("записка", pdf.GetPage(1).GetWords().Select(w => w.Text));
        Assert.Equal("Записка 15", pdf.Information.Title);
        // A missing Creator or Producer counts as empty, so the check holds whether the field is
        // absent or blank.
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
        // PageSetup.ID1 gives a card-sized page, 85.60 by 53.98 mm.
        Assert.Equal((85.60 * MmToPt, 53.98 * MmToPt), (card.GetPage(1).Width, card.GetPage(1).Height), SizeComparer);
    }

    [Fact]
    public async Task Excel_source_keeps_the_rows_its_parser_gives_from_the_named_or_the_first_sheet()
    {
        var path = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.xlsx");
        using (var xl = new XLWorkbook())
        {
            // The first sheet holds one data row, with the name in column 1 and a number in column
            // 2 and no header row.
            xl.AddWorksheet("Новые").Cell(1, 2).Value = 1;
            xl.Worksheet("Новые").Cell(1, 1).Value = "Сидоров А. П.";
            var sheet = xl.AddWorksheet("Сотрудники");
            sheet.Cell(1, 1).Value = "ФИО";
            sheet.Cell(1, 2).Value = "Стаж";
            sheet.Cell(2, 1).Value = "Иванов И. И.";
            sheet.Cell(2, 2).Value = 7;
            // Row 3 is left empty, so the parser has to skip a blank row between the data rows.
            sheet.Cell(4, 1).Value = "Петрова А. С.";
            sheet.Cell(4, 2).Value = 12;
            xl.SaveAs(path);
        }

        // The parser skips the header and the blank row by giving null.
        static string? Parse(Row row) => row[1].Value is double years ? $"{row[0].StringValue}: {years}" : null;
        try
        {
            // The named sheet yields two rows once its header and blank row are dropped; without a
            // sheet name the first sheet is read.
            Assert.Equal(["Иванов И. И.: 7", "Петрова А. С.: 12"], await new ExcelSource<string>(path, "Сотрудники", Parse!).LoadAsync());
            Assert.Equal(["Сидоров А. П.: 1"], await new ExcelSource<string>(path, Parse!).LoadAsync());
        }
        finally
        {
            // The temporary workbook is deleted even when an assertion fails.
            File.Delete(path);
        }
    }

    [Theory]
    [InlineData(1, "1 календарный день")]
    [InlineData(3, "3 календарных дня")]
    [InlineData(5, "5 календарных дней")]
    [InlineData(11, "11 календарных дней")]
    [InlineData(14, "14 календарных дней")]
    public void Day_count_takes_the_russian_plural(int days, string expected)
    {
        // 1 takes the singular, 3 the form used for two to four, and 5, 11 and 14 the genitive
        // plural, so 11 to 14 are not treated like 1 or 3.
        Assert.Equal(expected, days.GetDurationString());
    }

    /// <summary>
    /// A tolerance below one point on each side absorbs rounding in the page size.
    /// </summary>
    private static readonly IEqualityComparer<(double, double)> SizeComparer =
        EqualityComparer<(double, double)>.Create((a, b) => Math.Abs(a.Item1 - b.Item1) < 1 && Math.Abs(a.Item2 - b.Item2) < 1);
}

// Stand-in for DinkToPdf's SynchronizedConverter and PdfTools. No HTML renderer is rebuilt: the HTML's
// text (tags stripped, entities decoded, one line per block element or <br>) is laid out in one font
// on pages of the requested size, orientation and margins with PDFsharp, and the title goes into the
// PDF's Title field.
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace DinkToPdf;

public class SynchronizedConverter(PdfTools tools)
{
    private readonly object _sync = new();

    /// <summary>Converts one document at a time, whatever thread calls.</summary>
    public byte[] Convert(HtmlToPdfDocument document)
    {
        lock (_sync)
        {
            return tools.Render(document);
        }
    }
}

public class PdfTools
{
    private const double FontSize = 10;

    static PdfTools()
    {
        GlobalFontSettings.FontResolver ??= new SystemFontResolver();
    }

    internal byte[] Render(HtmlToPdfDocument document)
    {
        var settings = document.GlobalSettings;
        var width = PechkinPaperSize.ToPoints(settings.PaperSize.Width);
        var height = PechkinPaperSize.ToPoints(settings.PaperSize.Height);
        if (settings.Orientation == Orientation.Landscape)
            (width, height) = (height, width);

        var margins = settings.Margins ?? new MarginSettings();
        var left = margins.ToPoints(margins.Left);
        var top = margins.ToPoints(margins.Top);
        var lineWidth = width - left - margins.ToPoints(margins.Right);
        var bottom = height - margins.ToPoints(margins.Bottom);

        using var pdf = new PdfDocument();
        pdf.Info.Title = settings.DocumentTitle ?? "";
        var font = new XFont(SystemFontResolver.Family, FontSize);
        XGraphics gfx = null;
        var y = 0.0;

        void NewPage()
        {
            gfx?.Dispose();
            var page = pdf.AddPage();
            page.Width = XUnit.FromPoint(width);
            page.Height = XUnit.FromPoint(height);
            gfx = XGraphics.FromPdfPage(page);
            y = top;
        }

        NewPage();
        var lineHeight = font.GetHeight();
        foreach (var line in document.Objects.SelectMany(o => HtmlText.Lines(o.HtmlContent))
                     .SelectMany(l => Wrap(gfx, font, l, lineWidth)))
        {
            if (y + lineHeight > bottom && y > top)
                NewPage();
            gfx.DrawString(line, font, XBrushes.Black, new XRect(left, y, lineWidth, lineHeight), XStringFormats.TopLeft);
            y += lineHeight;
        }
        gfx.Dispose();

        using var output = new MemoryStream();
        pdf.Save(output, false);
        return output.ToArray();
    }

    /// <summary>Breaks a line at spaces so that each piece fits the width; a longer word stands alone.</summary>
    private static IEnumerable<string> Wrap(XGraphics gfx, XFont font, string line, double width)
    {
        var current = "";
        foreach (var word in line.Split(' '))
        {
            var candidate = current.Length == 0 ? word : current + " " + word;
            if (current.Length > 0 && gfx.MeasureString(candidate, font).Width > width)
            {
                yield return current;
                candidate = word;
            }
            current = candidate;
        }
        if (current.Length > 0)
            yield return current;
    }
}

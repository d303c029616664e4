using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace Demands.Services.Attachments;

/// <summary>
/// Text on PDF pages with PDFsharp: one font with Cyrillic (DejaVu Sans, Debian's fonts-dejavu-core,
/// or Arial on Windows), lines wrapped by words to the page width, new A4 pages as lines run out.
/// </summary>
internal static class PdfText
{
    public const string Family = "DejaVu Sans";
    public const double Margin = 50;

    static PdfText()
    {
        GlobalFontSettings.FontResolver ??= new FontResolver();
    }

    public static XFont Font(double size, bool bold = false) =>
        new(Family, size, bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);

    /// <summary>
    /// Writes the lines on new A4 pages of the document, the first one in bold.
    /// </summary>
    public static void AddPages(PdfDocument pdf, IEnumerable<string> lines, string heading = null)
    {
        XGraphics gfx = null;
        var y = 0.0;
        var width = 0.0;
        var bottom = 0.0;

        void NewPage()
        {
            gfx?.Dispose();
            var page = pdf.AddPage();
            page.Size = PdfSharp.PageSize.A4;
            gfx = XGraphics.FromPdfPage(page);
            width = page.Width.Point - 2 * Margin;
            bottom = page.Height.Point - Margin;
            y = Margin;
        }

        NewPage();
        if (heading != null)
        {
            var headingFont = Font(14, true);
            foreach (var line in Wrap(gfx, headingFont, heading, width))
            {
                gfx.DrawString(line, headingFont, XBrushes.Black, new XRect(Margin, y, width, headingFont.GetHeight()), XStringFormats.TopLeft);
                y += headingFont.GetHeight();
            }

            y += headingFont.GetHeight() / 2;
        }

        var font = Font(10);
        foreach (var line in lines.SelectMany(l => Wrap(gfx, font, l, width)))
        {
            if (y + font.GetHeight() > bottom && y > Margin)
            {
                NewPage();
            }

            gfx.DrawString(line, font, XBrushes.Black, new XRect(Margin, y, width, font.GetHeight()), XStringFormats.TopLeft);
            y += font.GetHeight();
        }

        gfx.Dispose();
    }

    public static MemoryStream Save(PdfDocument pdf)
    {
        var output = new MemoryStream();
        pdf.Save(output, false);
        output.Position = 0;
        return output;
    }

    /// <summary>
    /// Breaks the text into lines no wider than width, at spaces where it can.
    /// </summary>
    public static IEnumerable<string> Wrap(XGraphics gfx, XFont font, string text, double width)
    {
        var line = "";
        foreach (var word in (text ?? "").Replace("\t", "    ").Split(' '))
        {
            var candidate = line.Length == 0 ? word : line + " " + word;
            if (line.Length > 0 && gfx.MeasureString(candidate, font).Width > width)
            {
                yield return line;
                candidate = word;
            }

            line = candidate;
        }

        yield return line;
    }

    private sealed class FontResolver : IFontResolver
    {
        private static readonly string[] FontDirectories =
            ["/usr/share/fonts", "/usr/local/share/fonts", Environment.GetFolderPath(Environment.SpecialFolder.Fonts)];

        private static readonly string[] FontFiles = ["DejaVuSans.ttf", "arial.ttf"];

        private static readonly Lazy<byte[]> FontData = new(() =>
        {
            var path = FontFiles
                           .SelectMany(file => FontDirectories.Where(d => d.Length > 0 && Directory.Exists(d))
                               .SelectMany(d => Directory.EnumerateFiles(d, file, SearchOption.AllDirectories)))
                           .FirstOrDefault()
                       ?? throw new InvalidOperationException("Не найден шрифт DejaVuSans.ttf (пакет fonts-dejavu-core)");
            return File.ReadAllBytes(path);
        });

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic) => new(Family);

        public byte[] GetFont(string faceName) => FontData.Value;
    }
}

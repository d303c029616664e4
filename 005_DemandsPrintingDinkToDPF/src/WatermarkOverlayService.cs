/*
 * Draws watermark text over every page of a PDF and returns the result as a new memory stream
 * rewound to the start. Blank lines are dropped. The remaining lines are centred as one block on
 * the page's centre and rotated along the page's diagonal.
 */
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Demands.Services.Templates;
using DinkToPdf;
using PdfSharp.Drawing;
using PdfSharp.Pdf.IO;

// ReSharper disable once CheckNamespace
namespace Demands.Printing.DinkToDPF;

/// <summary>
/// Stamps the watermark's lines across the middle of every page, diagonally, in translucent grey.
/// </summary>
public class WatermarkOverlayService : IWatermarkOverlayService
{
    private const string FontFamily = "DejaVu Sans";
    private const double FontSize = 28;

    /// <summary>
    /// Runs once, before the first watermark is drawn.
    /// </summary>
    static WatermarkOverlayService()
    {
        // The converter's font resolver serves the watermark's font too.
        RuntimeHelpers.RunClassConstructor(typeof(PdfTools).TypeHandle);
    }

    public Task<Stream> OverlayWatermarkAsync(Stream pdfStream, WatermarkText text, CancellationToken ct)
    {
        var lines = text.GetAllLines().Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
        using var pdf = PdfReader.Open(pdfStream, PdfDocumentOpenMode.Modify);
        var font = new XFont(FontFamily, FontSize);
        // The alpha value of 70 out of 255 makes the grey translucent.
        var brush = new XSolidBrush(XColor.FromArgb(70, 128, 128, 128));

        foreach (var page in pdf.Pages)
        {
            ct.ThrowIfCancellationRequested();
            // Append mode draws over the page's existing content.
            using var gfx = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append);
            var width = page.Width.Point;
            var height = page.Height.Point;
            // For an A4 page of 595 by 842 points, atan2 gives about 54.8 degrees. The negated
            // angle turns the text around the centre so it rises from lower left to upper right.
            gfx.RotateAtTransform(-Math.Atan2(height, width) * 180 / Math.PI, new XPoint(width / 2, height / 2));

            var lineHeight = font.GetHeight();
            // The block's top is half the block height above the centre. For example, three lines
            // of height 30 on an 842-point page start at 376.
            var y = height / 2 - lineHeight * lines.Count / 2;
            foreach (var line in lines)
            {
                gfx.DrawString(line, font, brush, new XRect(0, y, width, lineHeight), XStringFormats.TopCenter);
                y += lineHeight;
            }
        }

        var output = new MemoryStream();
        // The false argument leaves the output stream open, so it can be rewound and returned.
        pdf.Save(output, false);
        output.Position = 0;
        return Task.FromResult<Stream>(output);
    }
}

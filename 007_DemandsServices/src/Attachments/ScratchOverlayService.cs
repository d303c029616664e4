using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf.IO;

namespace Demands.Services.Attachments;

/// <summary>
/// Draws the stamp over every page of the PDF, stretched to the page, so a transparent PNG drawn at
/// page size lands where it was drawn.
/// </summary>
public class ScratchOverlayService : IScratchOverlayService
{
    public Task<Stream> OverlayScratch(byte[] scratchFile, byte[] targetFile)
    {
        using var pdf = PdfReader.Open(new MemoryStream(targetFile), PdfDocumentOpenMode.Modify);
        using var scratch = XImage.FromStream(new MemoryStream(scratchFile));
        foreach (var page in pdf.Pages)
        {
            using var gfx = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append);
            gfx.DrawImage(scratch, 0, 0, page.Width.Point, page.Height.Point);
        }

        return Task.FromResult<Stream>(PdfText.Save(pdf));
    }
}

using System.IO;
using System.Text;
using Demands.Core.Model;
using Demands.Core.Model.Extensions;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Demands.Services.Attachments;

/// <summary>
/// Converts pictures (one page the size of the picture) and plain text (A4 pages) to PDF with
/// PDFsharp.
/// </summary>
public class FileConverter : IFileConverter
{
    private static readonly string[] ImageExtensions =
        [AttachmentExtensions.Jpg, AttachmentExtensions.Jpeg, AttachmentExtensions.Png, AttachmentExtensions.Bmp];

    public string[] GetConvertibleExtensions()
    {
        return ImageExtensions.Concat(AttachmentExtensions.TextExtensions).ToArray();
    }

    public bool CanConvertToPdf(IAttachment attachment)
    {
        return GetConvertibleExtensions().Any(attachment.HasExtension);
    }

    public Stream ConvertToPdf(AttachmentFile file)
    {
        if (!CanConvertToPdf(file))
        {
            throw new NotSupportedException($"Файл {file.FileName} не может быть преобразован в PDF");
        }

        if (file.FileStream.CanSeek)
        {
            file.FileStream.Seek(0, SeekOrigin.Begin);
        }

        using var pdf = new PdfDocument();
        if (file.IsTxt())
        {
            using var reader = new StreamReader(file.FileStream, Encoding.UTF8, true, 1024, leaveOpen: true);
            var lines = reader.ReadToEnd().Replace("\r\n", "\n").Split('\n');
            PdfText.AddPages(pdf, lines);
        }
        else
        {
            using var image = XImage.FromStream(file.FileStream);
            var page = pdf.AddPage();
            page.Width = XUnit.FromPoint(image.PointWidth);
            page.Height = XUnit.FromPoint(image.PointHeight);
            using var gfx = XGraphics.FromPdfPage(page);
            gfx.DrawImage(image, 0, 0, image.PointWidth, image.PointHeight);
        }

        return PdfText.Save(pdf);
    }
}

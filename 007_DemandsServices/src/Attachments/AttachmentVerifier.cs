using System.IO;
using System.Security.Cryptography;
using System.Text;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using PdfSharp.Drawing;
using PdfSharp.Pdf.IO;

namespace Demands.Services.Attachments;

/// <summary>
/// A verified copy: every page gets a footer with the document number and its confidence code,
/// and the confidence sheet (the document's card and signatures) is added as the last page. The
/// code is computed from the document and its signatures, so any change to them changes it.
/// </summary>
public class AttachmentVerifier : IAttachmentVerifier
{
    public Task<Stream> GetVerifiedPDF(Document document, Attachment attachment, Stream fileStream, bool addConfidenceSheet = true)
    {
        var signature = BuildConfidenceDocumentSignature(document);
        using var content = new MemoryStream();
        if (fileStream.CanSeek)
        {
            fileStream.Seek(0, SeekOrigin.Begin);
        }

        fileStream.CopyTo(content);
        content.Position = 0;

        using var pdf = PdfReader.Open(content, PdfDocumentOpenMode.Modify);
        var footer = $"Верифицированная копия. Документ № {document.Number}, код подтверждения {signature}";
        var font = PdfText.Font(8);
        foreach (var page in pdf.Pages)
        {
            using var gfx = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append);
            gfx.DrawString(footer, font, XBrushes.Gray,
                new XRect(PdfText.Margin / 2, page.Height.Point - PdfText.Margin / 2, page.Width.Point - PdfText.Margin, font.GetHeight()),
                XStringFormats.TopLeft);
        }

        if (addConfidenceSheet)
        {
            PdfText.AddPages(pdf, ConfidenceSheet(document, attachment, signature), "Лист подтверждения подлинности");
        }

        return Task.FromResult<Stream>(PdfText.Save(pdf));
    }

    public Task<Stream> GetVerifiedPDF(Document document, Stream fileStream)
    {
        return GetVerifiedPDF(document, null, fileStream);
    }

    /// <summary>
    /// The first two bytes of the SHA-256 of the document's id, number, title and signatures (signer
    /// and time), as a non-negative number.
    /// </summary>
    public short BuildConfidenceDocumentSignature(Document document)
    {
        var text = new StringBuilder()
            .Append(document.Id).Append('|')
            .Append(document.Number).Append('|')
            .Append(document.Title);
        foreach (var signature in Signatures(document))
        {
            text.Append('|').Append(signature.SignerProfile?.Id).Append('@').Append(signature.Time.ToString("O"));
        }

        var hash = SHA256.HashData(Encoding.UTF8.GetBytes(text.ToString()));
        return (short)(BitConverter.ToUInt16(hash, 0) & short.MaxValue);
    }

    private static IEnumerable<Core.Model.Signatures.Signature> Signatures(Document document)
    {
        return (document.Approvement ?? []).Select(x => x.Signature).Where(x => x != null).OrderBy(x => x.Time);
    }

    private static IEnumerable<string> ConfidenceSheet(Document document, Attachment attachment, short signature)
    {
        yield return $"Документ: № {document.Number} от {document.CreateDate:dd.MM.yyyy}";
        yield return $"Вид документа: {document.Type?.Name}";
        yield return $"Заголовок: {document.Title}";
        if (attachment != null)
        {
            yield return $"Вложение: {attachment.FileName}";
        }

        yield return "";
        yield return "Подписи:";
        foreach (var x in Signatures(document))
        {
            var employee = x.SignerProfile?.RealEmployee;
            yield return $"{employee?.LastName} {employee?.FirstName} {employee?.MiddleName}".Trim() + $", {x.Time:dd.MM.yyyy HH:mm}";
        }

        yield return "";
        yield return $"Код подтверждения: {signature}";
    }
}

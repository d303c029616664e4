using System.IO;
using System.Text;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Services.Exceptions;
using Demands.Services.LanguageUtils;
using Demands.Services.Templates;

namespace Demands.Services.Attachments;

/// <summary>
/// Attachments over the file storage: an attachment is the stored file's id, name, hash and size.
/// A download with options is turned into a PDF (as stored or through the file converter), then
/// gets the scratches, the verification and the watermark, in that order.
/// </summary>
public class AttachmentService(
    IFileDataService fileData,
    IFileConverter fileConverter,
    IAttachmentVerifier attachmentVerifier,
    ScratchService scratchService,
    ITextDiffService textDiffService) : IAttachmentService
{
    private static IWatermarkOverlayService WatermarkOverlay => Core.Service<IWatermarkOverlayService>.GetInstance();

    public async Task<Attachment[]> GetAttachments(IEnumerable<Guid> ids, CancellationToken ct = default)
    {
        var attachments = new List<Attachment>();
        foreach (var id in ids)
        {
            attachments.Add(await GetAttachment(id, ct));
        }

        return attachments.ToArray();
    }

    public async Task<Attachment> GetAttachment(Guid id, CancellationToken ct = default)
    {
        return await TryGetAttachment(id, ct) ?? throw new EntityNotFoundException($"Вложение {id} не найдено");
    }

    public async Task<Attachment> TryGetAttachment(Guid id, CancellationToken ct = default)
    {
        if (id == Guid.Empty)
        {
            throw new ArgumentException("Не указан идентификатор вложения", nameof(id));
        }

        await using var file = await fileData.Download(id, ct);
        return file?.ToAttachment();
    }

    /// <summary>
    /// The hash is computed when the file has none; a stream that cannot seek is read into memory
    /// first. The returned file keeps its stream, rewound to the start.
    /// </summary>
    public async Task<AttachmentFile> Upload(AttachmentFile fileInfo, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(fileInfo.FileName))
        {
            throw new ValidationException("Не указано имя файла");
        }

        if (fileInfo.FileStream is { CanSeek: false })
        {
            var content = new MemoryStream();
            await fileInfo.FileStream.CopyToAsync(content, ct);
            fileInfo.FileStream = content;
        }

        fileInfo.FileStream ??= new MemoryStream();
        if (fileInfo.FileHash == null)
        {
            fileInfo.ComputeHash();
        }

        await fileData.Upload(fileInfo, ct);
        fileInfo.FileStream.Seek(0, SeekOrigin.Begin);
        return fileInfo;
    }

    public Task<AttachmentFile> Upload(string fileName, Stream fileStream, CancellationToken ct = default)
    {
        return Upload(new AttachmentFile(fileName, fileStream), ct);
    }

    public async Task<AttachmentFile> Download(Guid attachmentId, CancellationToken ct = default)
    {
        return await fileData.Download(attachmentId, ct)
               ?? throw new FileNotFoundException($"Файл вложения {attachmentId} не найден");
    }

    public async Task<AttachmentFile> Download(Attachment attachment, Action<AttachmentDownloadOptionsBuilder> configure, CancellationToken ct = default)
    {
        var builder = new AttachmentDownloadOptionsBuilder();
        configure?.Invoke(builder);
        var options = builder.Build(attachment);

        var file = await Download(attachment.Id, ct);
        if (options.CanApplyOptions())
        {
            return file;
        }

        // An image previewed without a watermark or verification goes as it is: its scratches are
        // drawn by the client.
        var isImage = Path.GetExtension(attachment.FileName ?? "").IsImage();
        if (isImage && options.WatermarkText == null && !options.NeedVerify)
        {
            return file;
        }

        Stream pdf;
        if (attachment.IsPdfDocument())
        {
            pdf = file.FileStream;
        }
        else if (fileConverter.CanConvertToPdf(attachment))
        {
            pdf = fileConverter.ConvertToPdf(file);
        }
        else
        {
            // Nothing can be drawn on a file that is no PDF and cannot become one.
            return file;
        }

        if (options.NeedScratch)
        {
            var scratches = options.AppliedScratches ?? options.Document.GetAttachmentPublishedScratches(attachment.Id);
            if (scratches.Any())
            {
                pdf = await scratchService.OverlayScratches(Task.FromResult(pdf), scratches, ct);
            }
        }

        if (options.NeedVerify)
        {
            pdf = await attachmentVerifier.GetVerifiedPDF(options.Document, attachment, pdf, options.AddConfidenceSheet);
        }

        if (options.WatermarkText != null)
        {
            pdf = await WatermarkOverlay.OverlayWatermarkAsync(pdf, options.WatermarkText, ct);
        }

        return new AttachmentFile(attachment.Id, Path.ChangeExtension(attachment.FileName, AttachmentExtensions.Pdf), pdf);
    }

    /// <summary>
    /// An HTML page with the changed attachment's text against the original's (see
    /// <see cref="ITextDiffService"/>); only text files can be compared.
    /// </summary>
    public async Task<AttachmentFile> DownloadDiff(Document document, Attachment originalAttachment, Attachment changedAttachment, CancellationToken ct = default)
    {
        if (!originalAttachment.IsTxt() || !changedAttachment.IsTxt())
        {
            throw new ValidationException("Сравнить можно только текстовые вложения");
        }

        var original = await ReadText(originalAttachment.Id, ct);
        var changed = await ReadText(changedAttachment.Id, ct);
        var html = $"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{System.Net.WebUtility.HtmlEncode(document.Title)}</title></head>" +
                   $"<body><pre>{textDiffService.Diff(original, changed)}</pre></body></html>";

        var name = $"{Path.GetFileNameWithoutExtension(changedAttachment.FileName)} (сравнение).html";
        return new AttachmentFile(name, new MemoryStream(Encoding.UTF8.GetBytes(html)));
    }

    public async Task<Attachment> Copy(Attachment attachment, CancellationToken ct = default)
    {
        await using var copy = await fileData.Copy(attachment.Id, ct)
                               ?? throw new FileNotFoundException($"Файл вложения {attachment.Id} не найден");
        return copy.ToAttachment();
    }

    public Task BanAttachment(Guid attachmentId, CancellationToken ct = default)
    {
        return fileData.MarkAsDeleted(attachmentId, ct);
    }

    private async Task<string> ReadText(Guid attachmentId, CancellationToken ct)
    {
        await using var file = await Download(attachmentId, ct);
        using var reader = new StreamReader(file.FileStream, Encoding.UTF8);
        return await reader.ReadToEndAsync(ct);
    }
}

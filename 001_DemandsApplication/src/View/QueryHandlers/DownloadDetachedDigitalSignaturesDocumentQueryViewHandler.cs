using System.IO;
using System.IO.Compression;
using Demands.Application.View.DTO.Queries;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services;

namespace Demands.Application.View.QueryHandlers;

/// <summary>
/// The detached digital signatures given when accepting the document, one file per signature in a
/// zip archive; offered once the document has any.
/// </summary>
public class DownloadDetachedDigitalSignaturesDocumentQueryViewHandler : DocumentQueryViewHandler<DownloadDetachedDigitalSignaturesDocumentQueryViewDTO>
{
    public DownloadDetachedDigitalSignaturesDocumentQueryViewHandler(IDocumentService documentService, IUserService userService)
        : base(documentService, userService)
    {
    }

    protected override bool CanExecute(Document document, Profile profile)
    {
        return GetSignatures(document).Any();
    }

    /// <summary>
    /// Entries are numbered in signing order and named after the signer, e.g. "1 Петрова М.С.sig".
    /// </summary>
    protected override object Execute(DownloadDetachedDigitalSignaturesDocumentQueryViewDTO query, Document document)
    {
        var stream = new MemoryStream();
        using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
        {
            var number = 0;
            foreach (var signature in GetSignatures(document))
            {
                var entry = archive.CreateEntry($"{++number} {signature.Signer.Employee.GetLastNameWithInitials()}.sig");
                using var entryStream = entry.Open();
                entryStream.Write(signature.Digital!.GetBytes());
            }
        }

        stream.Seek(0, SeekOrigin.Begin);
        return new AttachmentFile($"{document.Number} подписи.zip", stream);
    }

    private static IEnumerable<Signature> GetSignatures(Document document) =>
        document.Approvement
            .Select(x => x.Signature)
            .Where(x => x?.Digital != null)
            .OrderBy(x => x!.Time)!;
}

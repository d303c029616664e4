/*
 * Contract for turning a document's attachment stream into a verified PDF, adding a confidence
 * sheet unless told not to. It also computes the document's confidence signature as a short value.
 */
using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Services.Attachments;

/// <summary>
/// Сервис верификации вложений ПД
/// </summary>
public interface IAttachmentVerifier
{
    Task<Stream> GetVerifiedPDF(Document document, Attachment attachment, Stream fileStream,
        bool addConfidenceSheet = true);

    Task<Stream> GetVerifiedPDF(Document document, Stream fileStream);
    short BuildConfidenceDocumentSignature(Document document);
}

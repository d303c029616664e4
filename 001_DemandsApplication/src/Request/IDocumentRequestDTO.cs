namespace Demands.Request
{
    /// <summary>
    /// A request aimed at one document; the document type picks among the handlers of one request.
    /// </summary>
    public interface IDocumentRequestDTO : IRequestDTO
    {
        Guid DocumentId { get; set; }

        Guid DocumentTypeId { get; set; }
    }
}

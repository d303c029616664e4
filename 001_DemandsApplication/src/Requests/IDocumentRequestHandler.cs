/*
 * Document request handlers expose the drafts held for a document. In the generic form TDocument
 * is contravariant, so a handler for Document also serves any subtype.
 */
using System.Collections.Generic;
using Demands.Core.Model.Documents;
using Demands.Request;

namespace Demands.Application.Requests
{
    public interface IDocumentRequestHandler : IRequestHandler
    {
        IReadOnlyCollection<IDocumentRequestDTO> GetDrafts(Document document);
    }

    public interface IDocumentRequestHandler<TRequest, in TDocument> : IRequestHandler<TRequest>, IDocumentRequestHandler
        where TRequest : IDocumentRequestDTO where TDocument : Document
    {
        IReadOnlyCollection<TRequest> GetDrafts(TDocument document);
    }
}

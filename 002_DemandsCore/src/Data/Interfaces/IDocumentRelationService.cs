/*
 * Builds a cancellable relation graph of one document for a single relation type, and updates the
 * relation graphs of a document.
 */
using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Core.Data.Interfaces
{
    public interface IDocumentRelationService
    {
        Task<List<DocumentNode>> GetRelationGraph(Document document, DocumentRelationType relationType, CancellationToken ct);
        Task UpdateRelationGraphs(Document document);
    }
}

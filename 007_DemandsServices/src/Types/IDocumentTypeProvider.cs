/*
 * Declares a DocumentType store that takes a sequence in Initialize, is read by Guid or as a
 * whole, and is changed through Update.
 */
using System.Collections.Concurrent;
using Demands.Core.Model.DocumentTypes;

namespace Demands.Services.Types;

public interface IDocumentTypeProvider
{
    void Initialize(IEnumerable<DocumentType> documentTypes);
    DocumentType GetType(Guid typeId);
    IReadOnlyCollection<DocumentType> GetAllTypes();
    void Update(DocumentType documentType);
}

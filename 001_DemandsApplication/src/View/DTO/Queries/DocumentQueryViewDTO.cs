/*
 * Base for document queries: adds document and document-type ids to the profile id from
 * QueryViewDTO.
 */
using Demands.Request;

namespace Demands.Application.View.DTO.Queries;

public abstract class DocumentQueryViewDTO : QueryViewDTO, IDocumentQueryDTO
{
    public Guid DocumentId { get; set; }
    public Guid DocumentTypeId { get; set; }
}

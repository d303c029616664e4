/*
 * Embedded document view query that adds no fields to the document query.
 */
using Demands.Request;

namespace Demands.Application.View.DTO.Queries;

public class GetEmbeddedDocumentViewQueryDTO : DocumentQueryViewDTO
{
}

/*
 * Document details query that uses only the inherited document identifiers.
 */
namespace Demands.Application.View.DTO.Queries;
public class GetDetailsDocumentQueryViewDTO : DocumentQueryViewDTO { }

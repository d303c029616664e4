/*
 * Approvement-list download query that uses only the inherited document identifiers.
 */
namespace Demands.Application.View.DTO.Queries;

public class DownloadApprovementListDocumentQueryViewDTO : DocumentQueryViewDTO
{
}

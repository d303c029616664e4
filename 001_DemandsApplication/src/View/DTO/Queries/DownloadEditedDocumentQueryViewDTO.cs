/*
 * Edited-document download query that adds nothing to the document identifiers.
 */
namespace Demands.Application.View.DTO.Queries;

public class DownloadEditedDocumentQueryViewDTO: DocumentQueryViewDTO
{
}

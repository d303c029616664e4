/*
 * API command returning a document's responsibility to work, with no extra fields.
 */
namespace Demands.DTO.Command;

public class ReturnToWorkResponsibilityDocumentCommandApiDTO : DocumentCommandApiDTO
{
}

/*
 * API command sending a document back to work; only the command type tells it apart.
 */
namespace Demands.DTO.Command;

public class BackToWorkDocumentCommandApiDTO : DocumentCommandApiDTO
{
}

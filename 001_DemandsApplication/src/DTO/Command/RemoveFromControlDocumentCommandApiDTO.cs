/*
 * API command removing a document from control; it adds no fields to its base command.
 */
namespace Demands.DTO.Command;

public class RemoveFromControlDocumentCommandApiDTO : DocumentCommandApiDTO
{
}

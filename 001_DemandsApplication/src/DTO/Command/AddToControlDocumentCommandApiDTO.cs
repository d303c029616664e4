/*
 * API command putting a document on control; it adds no fields to its base command.
 */
namespace Demands.DTO.Command;

public class AddToControlDocumentCommandApiDTO : DocumentCommandApiDTO
{
}

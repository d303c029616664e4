/*
 * API save command registering a document; like any save command, it may carry a create command
 * that runs first.
 */
namespace Demands.DTO.Command;

public class RegisterDocumentCommandApiDTO : SaveBaseDocumentCommandApiDTO
{
}

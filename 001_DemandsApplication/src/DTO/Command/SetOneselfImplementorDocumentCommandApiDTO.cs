/*
 * API command making the caller the document's implementor; it adds no fields.
 */
namespace Demands.DTO.Command;

public class SetOneselfImplementorDocumentCommandApiDTO : DocumentCommandApiDTO
{
}

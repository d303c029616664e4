/*
 * API command linking an answer document to a document; the id may be null.
 */
namespace Demands.DTO.Command;

public class SetAnswerDocumentCommandApiDTO : DocumentCommandApiDTO
{
    public Guid? AnswerDocumentId { get; set; }
}

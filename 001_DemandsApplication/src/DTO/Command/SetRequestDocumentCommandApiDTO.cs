/*
 * API command linking a request document to a document; the id may be null.
 */
namespace Demands.DTO.Command;

public class SetRequestDocumentCommandApiDTO : DocumentCommandApiDTO
{
    public Guid? RequestDocumentId { get; set; }
}

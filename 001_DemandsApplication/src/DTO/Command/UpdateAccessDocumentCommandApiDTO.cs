/*
 * API command replacing a document's accessors with the listed employee ids.
 */
namespace Demands.DTO.Command;

public class UpdateAccessDocumentCommandApiDTO : DocumentCommandApiDTO
{
    public List<Guid> AccessorsEmployeesIds { get; set; } = [];
}

/*
 * A document type as the API shows it: id, name and description.
 */
namespace Demands.DTO;

public class DocumentTypeApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }
}

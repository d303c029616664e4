/*
 * Query that loads one section for editing by its id.
 */
namespace Demands.Application.View.DTO.Queries.Sections;

public class GetSectionForEditQueryViewDTO : QueryViewDTO
{
    public Guid SectionId { get; set; }
}

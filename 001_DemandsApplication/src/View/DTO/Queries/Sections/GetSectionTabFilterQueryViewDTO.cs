/*
 * Query for the filter of one tab within a section.
 */
namespace Demands.Application.View.DTO.Queries.Sections;

public class GetSectionTabFilterQueryViewDTO : QueryViewDTO
{
    public Guid SectionId { get; set; }
    public Guid TabId { get; set; }
}

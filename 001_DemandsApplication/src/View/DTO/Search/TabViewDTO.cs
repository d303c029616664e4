/*
 * Tab with an id, a name and a nullable counter.
 */
namespace Demands.Application.View.DTO.Search;

public class TabViewDTO : ViewDTO
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public int? Counter { get; set; }
}

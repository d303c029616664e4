/*
 * Section view with its tabs, the tab ids for primary and secondary counters, and the requests it
 * exposes as IRequestViewDTO; all four lists start empty.
 */
using Demands.Request;

namespace Demands.Application.View.DTO.Search;

public class SectionViewDTO : ViewDTO
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public List<TabViewDTO> Tabs { get; set; } = new List<TabViewDTO>();
    public List<Guid> PrimaryCounterTabsIds { get; set; } = new List<Guid>();
    public List<Guid> SecondaryCounterTabsIds { get; set; } = new List<Guid>();
    public List<IRequestViewDTO> Requests { get; set; } = new List<IRequestViewDTO>();
}

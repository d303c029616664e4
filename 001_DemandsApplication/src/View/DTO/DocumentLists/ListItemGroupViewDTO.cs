/*
 * Named group of list rows with an optional sort order and badges; both collections start empty
 * rather than null.
 */
namespace Demands.Application.View.DTO.DocumentLists;

public class ListItemGroupViewDTO : ViewDTO
{
    public string Name { get; set; }
    public long? SortOrder { get; set; }
    public IReadOnlyCollection<BadgeViewDTO> Badges { get; set; } = [];
    public IReadOnlyCollection<IListItemViewDTO> Items { get; set; } = [];
}

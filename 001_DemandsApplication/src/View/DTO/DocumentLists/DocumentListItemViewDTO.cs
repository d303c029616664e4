/*
 * One row of a document list; Icon takes a state chip such as DocumentStates returns, Statuses
 * holds extra chips, and SortOrder orders the rows.
 */
namespace Demands.Application.View.DTO.DocumentLists;

public class DocumentListItemViewDTO : ViewDTO, IListItemViewDTO
{
    public Guid Id { get; set; }
    public long SortOrder { get; set; }
    public IconStatusViewDTO Icon { get; set; }
    public string DocumentNumber { get; set; }
    public string Title { get; set; }
    public string[] Subtitles { get; set; }
    public AdaptiveStatusViewDTO[] Statuses { get; set; }
    public DateTime Date { get; set; }
}

namespace Demands.Application.View.DTO.DocumentLists;

/// <summary>
/// One row of a list group: a document or a task.
/// </summary>
public interface IListItemViewDTO
{
}

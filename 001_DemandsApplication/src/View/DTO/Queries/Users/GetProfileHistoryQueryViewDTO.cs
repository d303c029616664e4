/*
 * Profile history query for a tab, with optional Skip and Count.
 */
namespace Demands.Application.View.DTO.Queries.Users;

public class GetProfileHistoryQueryViewDTO : QueryViewDTO
{
    public Guid TabId { get; set; }
    public int? Skip { get; set; }
    public int? Count { get; set; }
}

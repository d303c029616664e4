/*
 * Queries one employee's profile history: a search that can be limited to unread items and paged,
 * the ids of unread items for an optional document, and the unread count.
 */
using Demands.Core.Data.DTO;

namespace Demands.Core.Data.Interfaces
{
    public interface IProfileHistoryDataService
    {
        Task<List<ProfileHistoryItemDataDTO>> Search(Guid employeeId, bool unreadOnly, int? skip = null, int? count = null, CancellationToken ct = default);
        Task<List<Guid>> GetUnreadIds(Guid employeeId, Guid? documentId = null);
        Task<int> CountOfUnread(Guid employeeId);
    }
}

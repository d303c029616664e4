/*
 * Answers a receiver's notification history from the in-memory store. Search pages the items
 * newest first and fills in the document history item each one refers to. GetUnreadIds and
 * CountOfUnread share the Unread filter.
 */
using Demands.Core.Data.DTO;
using Demands.Core.Data.Interfaces;

namespace Demands.Storage.InMemory;

/// <summary>
/// An item is unread when IsRead is false; null means the item has no read state.
/// </summary>
public class InMemoryProfileHistoryDataService(InMemoryDatabase database) : IProfileHistoryDataService
{
    public Task<List<ProfileHistoryItemDataDTO>> Search(Guid employeeId, bool unreadOnly, int? skip = null, int? count = null, CancellationToken ct = default) =>
        Task.FromResult(database.Read(db =>
        {
            var items = db.All<ProfileHistoryItemDataDTO>()
                .Where(x => x.ReceiverRealEmployeeId == employeeId)
                .Where(x => !unreadOnly || x.IsRead == false)
                .OrderByDescending(x => x.Date)
                .Skip(skip ?? 0)
                .Take(count ?? int.MaxValue)
                .Select(DeepCopy.Of)
                .ToList();

            foreach (var item in items.Where(x => x.DocumentHistoryItemId.HasValue))
            {
                // The history item is looked up only when not already set. It stays null when the
                // document has no history or no entry with that id.
                item.DocumentHistoryItem ??= db.DocumentHistory.GetValueOrDefault(item.DocumentId)?.SingleOrDefault(x => x.Id == item.DocumentHistoryItemId);
            }

            return items;
        }));

    public Task<List<Guid>> GetUnreadIds(Guid employeeId, Guid? documentId = null) =>
        Task.FromResult(database.Read(db => Unread(db, employeeId)
            .Where(x => documentId == null || x.DocumentId == documentId)
            .Select(x => x.Id)
            .ToList()));

    public Task<int> CountOfUnread(Guid employeeId) =>
        Task.FromResult(database.Read(db => Unread(db, employeeId).Count()));

    private static IEnumerable<ProfileHistoryItemDataDTO> Unread(InMemoryDatabase db, Guid employeeId) =>
        db.All<ProfileHistoryItemDataDTO>().Where(x => x.ReceiverRealEmployeeId == employeeId && x.IsRead == false);
}

using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Organization;

namespace Demands.Services.Public;

/// <summary>
/// Сервис, обновляющий счётчики вкладок профилей.
/// </summary>
public interface ICounterUpdateService
{
    /// <summary>
    /// Call before the update is saved and OnAfterUpdateDocument after it, so counters can compare
    /// the two states.
    /// </summary>
    void OnBeforeUpdateDocument(DocumentDataDTO document);

    void OnNewDocument(DocumentDataDTO document);

    void OnAfterUpdateDocument(DocumentDataDTO document);

    /// <summary>
    /// Call once the search index has taken the document's saved changes in, so the sections loaded
    /// from the index before that follow them.
    /// </summary>
    void OnDocumentIndexed(Guid documentId);

    /// <summary>
    /// Counters are recomputed from the message lists before and after the change.
    /// </summary>
    void OnDiscussionChanged(Guid documentId, IEnumerable<DiscussionMessageInfoDataDTO> beforeUpdate, IEnumerable<DiscussionMessageInfoDataDTO> afterUpdate);

    /// <summary>
    /// Counters are recomputed from the tag lists before and after the change.
    /// </summary>
    void OnTagsChanged(Guid documentId, IEnumerable<TagDataDTO> beforeUpdate, IEnumerable<TagDataDTO> afterUpdate);

    /// <summary>
    /// Добавить запись истории профиля
    /// </summary>
    void OnNewProfileHistoryItem(ProfileHistoryItem historyItem);

    /// <summary>
    /// Пересчитать счётчики вкладок.
    /// </summary>
    /// <param name="itemIds">Идентификаторы записей, которые были пролистаны пользователем. null - все изменения просмотрены.</param>
    void OnReadProfileHistoryItems(Employee receiverEmployee, IEnumerable<Guid> itemIds);
}

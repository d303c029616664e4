using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Search;

namespace Demands.Storage.InMemory;

/// <summary>
/// The data of the in-memory provider, keyed by ids. All access goes under <see cref="SyncRoot"/>;
/// values are copied in and out, so the store only changes through IChangeDataService.Save and the
/// migration patches that a document read applies (see InMemoryDocumentDataService).
/// </summary>
public sealed class InMemoryDatabase
{
    internal object SyncRoot { get; } = new();

    /// <summary>
    /// Each stored document's History is the list kept for it in <see cref="DocumentHistory"/>.
    /// </summary>
    internal Dictionary<Guid, DocumentDataDTO> Documents { get; } = new();

    internal Dictionary<Guid, List<DocumentHistoryItemDataDTO>> DocumentHistory { get; } = new();

    internal Dictionary<Guid, DocumentDataDTO> Snapshots { get; } = new();

    internal Dictionary<Guid, List<DocumentAccessHistoryItemDataDTO>> AccessHistory { get; } = new();

    /// <summary>
    /// Every other entity, by the DTO type its changes were queued under.
    /// </summary>
    internal Dictionary<Type, Dictionary<Guid, EntityDataDTO>> Entities { get; } = new();

    /// <summary>
    /// The stored sections by id and owner (the profile, or the employee where none is named): the
    /// sections have well-known ids, and each owner keeps his own.
    /// </summary>
    internal Dictionary<(Guid SectionId, Guid OwnerId), SectionDataDTO> Sections { get; } = new();

    internal Dictionary<string, int> Numbers { get; } = new();

    /// <summary>
    /// Registration numbers issued per context and year, with the date each was issued for.
    /// </summary>
    internal Dictionary<(string Context, int Year), List<(DateTime Date, int Number)>> RegistrationNumbers { get; } = new();

    internal Dictionary<Guid, StoredFile> Files { get; } = new();

    internal IEnumerable<T> All<T>() where T : EntityDataDTO =>
        Entities.TryGetValue(typeof(T), out var entities) ? entities.Values.Cast<T>() : [];

    internal Dictionary<Guid, EntityDataDTO> EntitiesOf(Type type)
    {
        if (!Entities.TryGetValue(type, out var entities))
        {
            entities = new Dictionary<Guid, EntityDataDTO>();
            Entities[type] = entities;
        }

        return entities;
    }

    internal List<DocumentHistoryItemDataDTO> HistoryOf(Guid documentId)
    {
        if (!DocumentHistory.TryGetValue(documentId, out var history))
        {
            history = new List<DocumentHistoryItemDataDTO>();
            DocumentHistory[documentId] = history;
        }

        return history;
    }

    /// <summary>
    /// Runs the query under the lock and returns a copy of its result.
    /// </summary>
    internal T Read<T>(Func<InMemoryDatabase, T> query)
    {
        lock (SyncRoot)
        {
            return DeepCopy.Of(query(this));
        }
    }

    internal sealed record StoredFile(string FileName, byte[] Content, byte[] FileHash)
    {
        public bool IsDeleted { get; set; }
    }
}

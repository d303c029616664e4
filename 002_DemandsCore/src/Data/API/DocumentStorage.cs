/*
 * Reads documents through IDocumentDataService and stages document writes as SaveDocumentChange
 * entries. Create, AddOriginalSnapshotForUpdate and SaveHistoryItem gather data in a separate
 * pending list kept in BussinessTransactionContext, one entry per document Id, which ChangeStorage
 * does not save. Update moves that entry into ChangeStorage's top change list, or merges it into
 * the change already there, and sets the changed document, so a created document or new history
 * reaches storage only after an Update for that Id.
 */
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Core.Data.API;

public static class DocumentStorage
{    
    private static IDocumentDataService Demands => Service<IDocumentDataService>.GetInstance();
    /// <summary>
    /// Separate from ChangeStorage's stack: entries here stay unsaved until Update extracts them.
    /// </summary>
    private static ChangeList PendingChangeList => BussinessTransactionContext.GetOrAdd("DocumentPendingChangeList", new ChangeList());

    public static void Create(Document document)
    {
        var change = GetOrAddPendingChange(document.Id);
        // The flag sits on the pending entry and is queued only once Update is called for this Id.
        change.IsNew = true;
        change.ChangedDocument = document.ToDataDTO();
    }

    public static void AddOriginalSnapshotForUpdate(Document original)
    {
        AddOriginalSnapshotForUpdate(original.ToDataDTO());
    }

    public static void AddOriginalSnapshotForUpdate(DocumentDataDTO originalDto)
    {
        var change = GetOrAddPendingChange(originalDto.Id);

        // Only the first original is kept, so repeated calls in one transaction keep the earliest
        // one.
        change.OriginalDocument ??= originalDto;
    }

    public static void Update(Document updatedDocument)
    {
        Update(updatedDocument.ToDataDTO());
    }

    /// <summary>
    /// Moves the pending change, with its IsNew flag, original and history, into the top change
    /// list, merging it into any change already there for the same document. It is removed from
    /// the pending list, so a later Update for the same Id falls back to
    /// GetOrAddChange.
    /// </summary>
    public static void Update(DocumentDataDTO updatedDocumentDto)
    {
        var change = ExtractPendingChange(updatedDocumentDto.Id);
        if (change == null)
        {            
            // With nothing pending, the change in the top list is reused or created, keeping any
            // IsNew, original and history it already has.
            change = GetOrAddChange(updatedDocumentDto.Id);         
        }
        else
        {
            var existing = ChangeStorage.ChangeList.OfType<SaveDocumentChange>().SingleOrDefault(x => x.DocumentId == updatedDocumentDto.Id);
            if (existing == null)
            {
                ChangeStorage.ChangeList.Add(change);
            }
            else
            {
                // IsNew is ORed so a document created earlier stays new, and the existing original
                // wins over the pending one.
                existing.IsNew |= change.IsNew;
                existing.OriginalDocument ??= change.OriginalDocument;
                foreach (var item in change.DocumentHistory)
                {
                    existing.DocumentHistory.Add(item);
                }
                foreach (var snapshot in change.DocumentSnapshots)
                {
                    existing.DocumentSnapshots.Add(snapshot);
                }
                change = existing;
            }
        }

        // The DTO passed last replaces any earlier changed document, including one set by Create.
        change.ChangedDocument = updatedDocumentDto;            
    }

    public static void SaveHistoryItem(DocumentDataDTO documentDto, DocumentHistoryItem historyItem)
    {
        var change = GetOrAddPendingChange(documentDto.Id);

        var historyItemDataDTO = historyItem.ToDataDTO();
        historyItemDataDTO.DocumentId = documentDto.Id;

        change.DocumentHistory.Add(historyItemDataDTO);
        // Unlike AddOriginalSnapshotForUpdate, this overwrites the original each time, so after
        // several history items it holds the last document passed. The snapshot takes the history
        // item's Id, which GetSnapshot uses to read it back.
        change.OriginalDocument = documentDto;
        change.DocumentSnapshots.Add(new DocumentSnapshotDataDTO { Id = historyItemDataDTO.Id, DocumentSnapshot = documentDto });
    }

    /// <summary>
    /// Reads the stored document, with the migration patches the data service applies on read;
    /// null when no document has this id.
    /// </summary>
    public static async Task<Document?> Get(Guid documentId)
    {
        var dataDto = await Demands.Get(documentId);
        return dataDto?.FromDataDTO();
    }

    public static async Task<DocumentDetails?> GetDetails(Guid documentId)
    {
        var dataDto = await Demands.GetDetails(documentId);
        return dataDto?.FromDataDTO();
    }

    public static async Task<Document?> GetByNumber(string documentNumber)
    {
        var dataDto = await Demands.GetByNumber(documentNumber);
        return dataDto?.FromDataDTO();
    }

    public static Task<Guid?> GetIdByNumber(string documentNumber)
    {
        return Demands.GetIdByNumber(documentNumber);
    }

    public static async Task<DocumentInfo?> GetCorrespondence(string referenceNumber,DateTime referenceDate)
    {
        var dataDto = await Demands.GetCorrespondence(referenceNumber, referenceDate);
        return dataDto?.FromDataDTO();
    }

    public static async Task<List<DocumentInfo>> GetInfosByNumbers(IEnumerable<string> documentNumbers)
    {
        return (await Demands.GetInfosByNumbers(documentNumbers)).Select(x => x.FromDataDTO()).ToList();
    }

    public static async Task<DocumentInfo?> GetInfoByNumber(string documentNumber)
    {
        // Reuses the batch lookup with one number; SingleOrDefault gives null when nothing matches
        // and throws if more than one comes back.
        return (await Demands.GetInfosByNumbers([documentNumber])).Select(x => x.FromDataDTO()).SingleOrDefault();
    }

    public static async Task<Document?> GetSnapshot(DocumentHistoryItem historyItem)
    {
        var dataDto = await Demands.GetSnapshot(historyItem.Id);
        return dataDto.FromDataDTO();
    }

    /// <summary>
    /// Searches only the top list of ChangeStorage's stack, so a change for the same document in an
    /// outer nested list is not found and a second change is added.
    /// </summary>
    private static SaveDocumentChange GetOrAddChange(Guid documentId)
    {
        var change = ChangeStorage.ChangeList.OfType<SaveDocumentChange>().SingleOrDefault(x => x.DocumentId == documentId);
        if (change == null)
        {
            change = new SaveDocumentChange(documentId);
            ChangeStorage.ChangeList.Add(change);
        }

        return change;
    }

    private static SaveDocumentChange GetOrAddPendingChange(Guid documentId)
    {
        var change = PendingChangeList.OfType<SaveDocumentChange>().SingleOrDefault(x => x.DocumentId == documentId);
        if (change == null)
        {
            change = new SaveDocumentChange(documentId);
            PendingChangeList.Add(change);
        }

        return change;
    }

    private static SaveDocumentChange? ExtractPendingChange(Guid documentId)
    {
        // Because the entry is removed, a later Create or SaveHistoryItem for the same Id starts a
        // fresh pending change.
        var change = PendingChangeList.OfType<SaveDocumentChange>().SingleOrDefault(x => x.DocumentId == documentId);
        if (change != null)
        {
            PendingChangeList.Remove(change);
        }

        return change;
    }
}

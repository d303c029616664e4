/*
 * Serves documents, document details and snapshots from the in-memory store. GetDetails, Get,
 * GetByNumber and GetSnapshot hand their document to Patch after database.Read returns, because
 * patches are awaited. The number lookups and the infos come back unpatched. Patch works on the
 * DTO it is given and keeps a copy of it as first read. Under database.SyncRoot it then writes
 * only the properties that differ from that copy into the stored document or snapshot, so
 * properties no patch touched keep their stored values.
 */
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Discussion;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Storage.Patches;

namespace Demands.Storage.InMemory;

/// <summary>
/// Reads documents and their snapshots from the in-memory store; every document read passes
/// through the migration patches it has not had yet, and what they changed is stored with it.
/// </summary>
public class InMemoryDocumentDataService(InMemoryDatabase database, IEnumerable<IDocumentMigrationPatch> patches) : IDocumentDataService
{
    /// <summary>
    /// OrderBy is stable, so patches with equal dates keep the order in which they were registered.
    /// </summary>
    private readonly List<IDocumentMigrationPatch> _patches = patches.OrderBy(x => x.PatchDate).ToList();

    public async Task<DocumentDetailsDataDTO> GetDetails(Guid id)
    {
        var details = database.Read(db =>
        {
            if (!db.Documents.TryGetValue(id, out var document))
            {
                return null;
            }

            var messages = db.All<DiscussionMessageDataDTO>().Where(x => x.DocumentId == id).ToList();
            // All readouts are taken once and filtered for each message below, rather than
            // scanning the store per message.
            var readouts = db.All<DiscussionMessageReadoutDataDTO>().ToList();
            return new DocumentDetailsDataDTO(document)
            {
                Tags = db.All<TagDataDTO>().Where(x => x.DocumentId == id).ToList(),
                Discussion = messages.OrderBy(x => x.CreateTime).Select(x => new DiscussionMessageInfoDataDTO
                {
                    Id = x.Id,
                    SenderProfile = new ProfileDataDTO
                    {
                        Type = x.SenderProfileType,
                        RealEmployeeId = x.SenderProfileRealEmployeeId,
                        AppointmentId = x.SenderProfileAppointmentId
                    },
                    Receivers = x.Receivers,
                    AttachmentsCount = x.Attachments.Count,
                    ReadersEmployeesIds = readouts.Where(r => r.MessageId == x.Id).Select(r => r.ReaderProfileRealEmployeeId).Distinct().ToList()
                }).ToList(),
                AccessHistory = db.AccessHistory.TryGetValue(id, out var access) ? access.ToList() : [],
                NotificationSettings = db.All<DocumentNotificationSettingsDataDTO>().Where(x => x.DocumentId == id).ToList()
            };
        });

        // Only Document is patched; tags, discussion, access history and settings stay as read.
        if (details != null)
        {
            details.Document = await Patch(details.Document);
        }

        return details;
    }

    public Task<DocumentDataDTO> Get(Guid id) =>
        Patch(database.Read(db => db.Documents.GetValueOrDefault(id)));

    /// <summary>
    /// A null number never matches, not even a document whose Number is null. When several
    /// documents share a number, the first one the dictionary enumerates is taken.
    /// </summary>
    public Task<DocumentDataDTO> GetByNumber(string fullNumber) =>
        Patch(database.Read(db => db.Documents.Values.FirstOrDefault(x => fullNumber != null && x.Number == fullNumber)));

    public Task<Guid?> GetIdByNumber(string documentNumber) =>
        Task.FromResult(database.Read(db => db.Documents.Values.FirstOrDefault(x => documentNumber != null && x.Number == documentNumber)?.Id));

    /// <summary>
    /// Only the date parts of CreateDate and referenceDate are compared, so any time on the same
    /// day matches.
    /// </summary>
    public Task<DocumentInfoDataDTO> GetCorrespondence(string referenceNumber, DateTime referenceDate) =>
        Task.FromResult(database.Read(db => db.Documents.Values
            .Where(x => x.Number == referenceNumber && x.CreateDate.Date == referenceDate.Date)
            .Select(ToInfo)
            .FirstOrDefault()));

    public Task<List<DocumentInfoDataDTO>> GetInfosByNumbers(IEnumerable<string> documentNumbers)
    {
        // A number repeated in the input is looked up once, and each matching document appears
        // once.
        var numbers = documentNumbers.ToHashSet();
        return Task.FromResult(database.Read(db => db.Documents.Values.Where(x => numbers.Contains(x.Number)).Select(ToInfo).ToList()));
    }

    public Task<DocumentDataDTO> GetSnapshot(Guid snapshotId) =>
        Patch(database.Read(db => db.Snapshots.GetValueOrDefault(snapshotId)), snapshotId);

    private static DocumentInfoDataDTO ToInfo(DocumentDataDTO document) => new()
    {
        Id = document.Id,
        Title = document.Title,
        Number = document.Number,
        TypeId = document.TypeId,
        CustomFields = document.CustomFields
    };

    /// <summary>
    /// Applies, oldest first, the patches for this document's type whose date is later than the
    /// version the document records for them. The document is rebuilt from the DTO for each patch,
    /// and what the patch changed on the document is written back into the DTO; what the patches
    /// changed, their versions among it, is then stored in the document (or the snapshot) read, so
    /// each patch runs once.
    /// </summary>
    private async Task<DocumentDataDTO> Patch(DocumentDataDTO dataDTO, Guid? snapshotId = null)
    {
        if (dataDTO == null)
        {
            return null;
        }

        // A patch whose TypeId is Guid.Empty applies to every document type.
        var pending = _patches
            .Where(x => x.TypeId == Guid.Empty || x.TypeId == dataDTO.TypeId)
            .Where(x => !IsApplied(dataDTO, x))
            .ToList();
        if (pending.Count == 0)
        {
            return dataDTO;
        }

        // Taken before prepatches and patches change dataDTO, as the baseline for the write-back
        // below.
        var read = DeepCopy.Of(dataDTO);

        // Every qualifying prepatch runs on the DTO itself before the first patch, whatever that
        // patch's CanApply later decides.
        foreach (var patch in pending.Where(x => x.IsPrepatchRequired && x.CanApplyPrepatch(dataDTO)))
        {
            patch.ApplyPrepatch(dataDTO);
        }

        foreach (var patch in pending)
        {
            // The document is rebuilt for each patch so that it sees what earlier patches wrote
            // into dataDTO.
            var document = dataDTO.FromDataDTO();
            if (!patch.Type.IsInstanceOfType(document) || !patch.CanApply(document, dataDTO))
            {
                continue;
            }

            var before = document.ToDataDTO();
            await patch.ApplyAsync(document, dataDTO);
            var after = document.ToDataDTO();
            // Only the properties this patch changed are copied from after into dataDTO. A
            // property whose value does not survive the round trip through the document is
            // therefore not overwritten unless the patch changed it.
            DocumentProperties.Copy(DocumentProperties.Changed(before, after), after, dataDTO);
        }

        lock (database.SyncRoot)
        {
            // If the document or snapshot is no longer in the store, the patched result is still
            // returned but nothing is saved.
            var stored = snapshotId == null ? database.Documents.GetValueOrDefault(dataDTO.Id) : database.Snapshots.GetValueOrDefault(snapshotId.Value);
            if (stored != null)
            {
                DocumentProperties.Copy(DocumentProperties.Changed(read, dataDTO), dataDTO, stored);
            }
        }

        return dataDTO;
    }

    /// <summary>
    /// Versions is keyed by the patch's TypeId, so all Guid.Empty patches share one entry. The
    /// value is parsed with the current culture. A missing or unparsable version counts as not
    /// applied, and a version equal to PatchDate counts as applied.
    /// </summary>
    private static bool IsApplied(DocumentDataDTO dataDTO, IDocumentMigrationPatch patch) =>
        dataDTO.Versions.TryGetValue(patch.TypeId, out var version) &&
        DateOnly.TryParse(version, out var versionDate) &&
        versionDate >= patch.PatchDate;
}

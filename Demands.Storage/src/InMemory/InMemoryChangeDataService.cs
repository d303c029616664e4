/*
 * Save holds the database lock while it checks and then applies the list, so no read or other save
 * sees a half-written list. Under Serializable, each document change is compared with the stored
 * document before anything is written. Apply then dispatches each change by its type into the
 * InMemoryDatabase dictionaries, always storing deep copies so callers keep no live references. A
 * document save merges only the properties its change altered. Job changes are skipped inside the
 * lock and passed to Hangfire after it is released.
 */
using System.Data;
using Demands.Common;
using Demands.Core;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.DTO.Commands;
using Demands.Core.Data.DTO.Search;
using Demands.Core.Data.Interfaces;
using Hangfire;
using Hangfire.Common;
using Hangfire.States;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Storage.InMemory;

/// <summary>
/// Applies a change list to the in-memory store as one unit: under Serializable every document
/// change is checked first and nothing is written when one conflicts. Jobs are handed to Hangfire
/// once the data is written.
/// </summary>
public class InMemoryChangeDataService(InMemoryDatabase database, IServiceProvider serviceProvider) : IChangeDataService
{
    public Task Save(ChangeList changes, SaveIsolationLevel isolationLevel = SaveIsolationLevel.Serializable)
    {
        lock (database.SyncRoot)
        {
            if (isolationLevel == SaveIsolationLevel.Serializable)
            {
                // The checks all run before the first Apply, so a conflict throws while the store
                // is still untouched.
                changes.OfType<SaveDocumentChange>().ToList().ForEach(CheckConcurrentChange);
            }

            foreach (var change in changes)
            {
                Apply(change);
            }
        }

        // This loop is reached only if every change was applied, so no job is scheduled for data
        // that failed to save.
        foreach (var change in changes)
        {
            switch (change)
            {
                case ScheduleJobChange job:
                    ScheduleJob(job);
                    break;
                case ScheduleRecurringJobChange recurringJob:
                    ScheduleRecurringJob(recurringJob);
                    break;
            }
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Refuses the change when another save, since OriginalDocument was read, changed a property
    /// that this change changes too, to a different value.
    /// </summary>
    private void CheckConcurrentChange(SaveDocumentChange change)
    {
        // Nothing can be compared when the document is new, a side is missing, or the document is
        // not stored yet, so such changes pass unchecked.
        if (change.IsNew || change.OriginalDocument == null || change.ChangedDocument == null ||
            !database.Documents.TryGetValue(change.DocumentId, out var stored))
        {
            return;
        }

        // Trace for one property, Title: original "A", changed "B". If stored is "C", it is a
        // conflict. If stored is "A", nobody else touched it. If stored is "B", another save made
        // the same change, which is accepted.
        var conflicts = DocumentProperties.Changed(change.OriginalDocument, change.ChangedDocument)
            .Where(x => !DocumentProperties.Same(x.GetValue(change.OriginalDocument), x.GetValue(stored)))
            .Where(x => !DocumentProperties.Same(x.GetValue(change.ChangedDocument), x.GetValue(stored)))
            .Select(x => x.Name)
            .ToList();

        if (conflicts.Any())
        {
            throw new DBConcurrencyException($"Документ {change.DocumentId} уже изменён другой операцией ({string.Join(", ", conflicts)})");
        }
    }

    private void Apply(IChange change)
    {
        switch (change)
        {
            case SaveDocumentChange documentChange:
                SaveDocument(documentChange);
                break;
            case MarkProfileHistoryItemsAsReadChange markAsRead:
                // Ids missing from the store are skipped. IsRead is set on the stored object
                // itself, not on a copy.
                var items = database.EntitiesOf(typeof(ProfileHistoryItemDataDTO));
                foreach (var id in markAsRead.UnreadProfileHistoryItemsIds.Where(items.ContainsKey))
                {
                    ((ProfileHistoryItemDataDTO)items[id]).IsRead = true;
                }
                break;
            case UpdateDocumentSnapshotChange snapshotChange:
                database.Snapshots[snapshotChange.DocumentSnapshot.Id] = DeepCopy.Of(snapshotChange.DocumentSnapshot.DocumentSnapshot);
                break;
            case UpdateDocumentAccessHistoryChange accessChange:
                UpdateAccessHistory(accessChange);
                break;
            case SaveDeclensionCorrectionChange declensionChange:
                Put(typeof(DeclensionCorrectionDataDTO), declensionChange.DeclensionCorrection);
                break;
            case SaveDocumentTypeConfigurationChange configurationChange:
                Put(typeof(DocumentTypeConfigurationDataDTO), configurationChange.Configuration);
                break;
            case EntityChange<SectionDataDTO> sectionChange:
                var section = sectionChange.DataDTO;
                // The owner half of the key is the profile's id when a profile is set, else
                // EmployeeId, matching the Sections key.
                var key = (section.Id, section.Profile?.Id ?? section.EmployeeId);
                if (sectionChange.Type == ChangeType.Delete)
                    database.Sections.Remove(key);
                else
                    database.Sections[key] = DeepCopy.Of(section);
                break;
            // These are handled in Save after the lock, so nothing is stored for them here.
            case ScheduleJobChange or ScheduleRecurringJobChange:
                break;
            default:
                var type = change.GetType();
                if (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(EntityChange<>))
                {
                    throw new NotSupportedException($"Изменение {type.Name} не поддерживается хранилищем");
                }

                // The generic argument is known only at run time, so DataDTO and Type are read by
                // reflection. The closed EntityChange<EntityDataDTO> only supplies the property
                // names.
                var dataDTO = (EntityDataDTO)type.GetProperty(nameof(EntityChange<EntityDataDTO>.DataDTO))!.GetValue(change);
                var changeType = (ChangeType)type.GetProperty(nameof(EntityChange<EntityDataDTO>.Type))!.GetValue(change)!;
                var dtoType = type.GetGenericArguments()[0];
                if (changeType == ChangeType.Delete)
                {
                    database.EntitiesOf(dtoType).Remove(dataDTO.Id);
                }
                else
                {
                    // Create and Update both write the whole DTO: Update is also how an upsert is queued.
                    Put(dtoType, dataDTO);
                }

                // The draft is first removed by Id so an update replaces it rather than
                // duplicating it. It is added back unless this change deletes it.
                if (dataDTO is CommandDraftDataDTO draft && database.Documents.TryGetValue(draft.DocumentId, out var document))
                {
                    // A draft is kept in its document's list too, so the document is read with its drafts.
                    document.CommandDrafts.RemoveAll(x => x.Id == draft.Id);
                    if (changeType != ChangeType.Delete)
                    {
                        document.CommandDrafts.Add(DeepCopy.Of(draft));
                    }
                }
                break;
        }
    }

    private void Put(Type dtoType, EntityDataDTO dataDTO)
    {
        // The Id overwrites any earlier entry, so Create and Update behave alike.
        database.EntitiesOf(dtoType)[dataDTO.Id] = DeepCopy.Of(dataDTO);
    }

    /// <summary>
    /// A new document or one without an original is written whole; otherwise only the properties
    /// this change changed against its original are written over the stored document, so
    /// concurrent edits of other properties stay.
    /// </summary>
    private void SaveDocument(SaveDocumentChange change)
    {
        // Items are replaced by Id, so saving the same history item again updates it instead of
        // adding a duplicate.
        var history = database.HistoryOf(change.DocumentId);
        foreach (var item in change.DocumentHistory)
        {
            var itemCopy = DeepCopy.Of(item);
            itemCopy.DocumentId = change.DocumentId;
            // The snapshot is kept apart, under the history item's Id (see GetSnapshot).
            itemCopy.DocumentSnapshot = null;
            history.RemoveAll(x => x.Id == itemCopy.Id);
            history.Add(itemCopy);
        }

        foreach (var snapshot in change.DocumentSnapshots)
        {
            database.Snapshots[snapshot.Id] = DeepCopy.Of(snapshot.DocumentSnapshot);
        }

        // A change carrying only history or snapshots stops here: the document and its UpdateDate
        // stay as they were.
        if (change.ChangedDocument == null)
        {
            return;
        }

        if (!change.IsNew && change.OriginalDocument != null && database.Documents.TryGetValue(change.DocumentId, out var stored))
        {
            // Only the properties that differ between original and changed are deep-copied over
            // the stored document. Properties another save changed meanwhile keep their stored
            // values.
            DocumentProperties.Copy(DocumentProperties.Changed(change.OriginalDocument, change.ChangedDocument), change.ChangedDocument, stored);
        }
        else
        {
            stored = DeepCopy.Of(change.ChangedDocument);
            stored.Id = change.DocumentId;
            database.Documents[change.DocumentId] = stored;
        }

        // History is the same list object held in DocumentHistory, so later history writes show in
        // the stored document too.
        stored.History = history;
        stored.UpdateDate = SystemTime.Now;
    }

    /// <summary>
    /// Adds the access item, or with UpdateTimeOnly moves the time of the item with the same Id.
    /// </summary>
    private void UpdateAccessHistory(UpdateDocumentAccessHistoryChange change)
    {
        // The first access item for a document creates its list.
        if (!database.AccessHistory.TryGetValue(change.DocumentId, out var items))
        {
            items = new List<DocumentAccessHistoryItemDataDTO>();
            database.AccessHistory[change.DocumentId] = items;
        }

        var existing = items.SingleOrDefault(x => x.Id == change.HistoryItem.Id);
        // Only the time of the existing item moves; its other values stay as first recorded.
        if (change.UpdateTimeOnly && existing != null)
        {
            existing.Time = change.HistoryItem.Time;
            return;
        }

        // Without UpdateTimeOnly, or when no item has that Id, the item is replaced by or added as
        // a copy. Removing a missing item does nothing.
        items.Remove(existing);
        items.Add(DeepCopy.Of(change.HistoryItem));
    }

    private void ScheduleJob(ScheduleJobChange change)
    {
        var client = serviceProvider.GetRequiredService<IBackgroundJobClient>();
        var job = Job.FromExpression(change.MethodCall);
        var enqueued = new EnqueuedState(ToQueue(change.Priority));
        // With a parent job, the job is created in Hangfire's awaiting state and enqueued only
        // after the parent.
        client.Create(job, change.ParentJobId == null ? enqueued : new AwaitingState(change.ParentJobId, enqueued));
    }

    private void ScheduleRecurringJob(ScheduleRecurringJobChange change)
    {
        var manager = serviceProvider.GetRequiredService<IRecurringJobManager>();
        // The recurring job is keyed by Name, so saving the same Name again replaces its schedule.
        // The cron expression is read in the server's local time zone.
        manager.AddOrUpdate(change.Name, ToQueue(change.Priority), change.MethodCall, change.CronExpression, new RecurringJobOptions { TimeZone = TimeZoneInfo.Local });
    }

    /// <summary>
    /// The queues the job servers listen on, named as the infrastructure's JobQueues names them.
    /// </summary>
    private string ToQueue(JobPriority priority)
    {
        // A priority outside the three named values throws rather than picking a queue.
        var name = priority switch
        {
            JobPriority.High => "high",
            JobPriority.Normal => "default",
            JobPriority.Low => "low",
            _ => throw new ArgumentOutOfRangeException(priority.ToString())
        };

        var configuration = serviceProvider.GetService<DemandsConfiguration>();
        // Example: machine "WEB-01" with High priority gives "highweb01", since only letters and
        // digits are kept and then lowercased. Without a registered DemandsConfiguration, the
        // plain name is used.
        return configuration?.AddLocalMachinePrefixToHangfireJobQueues == true
            ? name + new string(Environment.MachineName.Where(char.IsLetterOrDigit).ToArray()).ToLowerInvariant()
            : name;
    }
}

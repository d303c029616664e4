using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using Demands.Common;
using Demands.Core;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.Extensions;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Profiles;
using Demands.Services.Exceptions;
using Demands.Services.Jobs;
using Demands.Services.Public;
using Solo.Toolbox.Common;

namespace Demands.Services;

/// <summary>
/// The document engine. The documents of an operation are read once through DocumentStorage (the
/// storage patches them on read) and kept in the business transaction context with the state they
/// were read in. A command runs its action and then the triggers of the document's type, and its
/// history item is recorded with that state as snapshot; the outermost command or transaction of the
/// operation puts each changed document into the change list, saves it once and then hands the jobs
/// queued in PendingJobs to the job service.
/// </summary>
public class DocumentService : IDocumentService
{
    private const string CacheKey = "DocumentService.Documents";
    private const string DepthKey = "DocumentService.Depth";

    private static readonly KeyLock<Guid> DocumentLocks = new();

    /// <summary>
    /// The documents whose lock this flow already holds, so a transaction nested on the same
    /// document does not wait for itself.
    /// </summary>
    private static readonly AsyncLocal<ImmutableHashSet<Guid>> HeldLocks = new();

    private static Dictionary<Guid, CachedDocument> Cache => BussinessTransactionContext.GetOrAdd(CacheKey, new Dictionary<Guid, CachedDocument>());

    /// <summary>
    /// How many commands and transactions of the operation are running; only the outermost saves.
    /// </summary>
    private static StrongBox<int> Depth => BussinessTransactionContext.GetOrAdd(DepthKey, new StrongBox<int>());

    public async Task<Document?> Get(Guid documentId)
    {
        if (Cache.TryGetValue(documentId, out var cached))
        {
            return cached.Document;
        }

        return await GetBypassCache(documentId);
    }

    /// <summary>
    /// The document read replaces the cached one for the rest of the operation.
    /// </summary>
    public async Task<Document?> GetBypassCache(Guid documentId)
    {
        var document = await DocumentStorage.Get(documentId);
        if (document == null)
        {
            return null;
        }

        var original = document.ToDataDTO();
        DocumentStorage.AddOriginalSnapshotForUpdate(original);
        Cache[documentId] = new CachedDocument(document, original);
        return document;
    }

    public async Task<Document> GetDocument(Guid documentId)
    {
        return await Get(documentId) ?? throw new DocumentNotFoundException();
    }

    /// <summary>
    /// The details are read from the storage; their document is the one of the operation.
    /// </summary>
    public async Task<DocumentDetails?> GetDetails(Guid documentId)
    {
        var details = await DocumentStorage.GetDetails(documentId);
        if (details == null)
        {
            return null;
        }

        details.Document = await Get(documentId);
        return details;
    }

    /// <summary>
    /// The draft is built by the type and kept for the operation; the operation stores it once a
    /// command runs on it or a command's draft is saved on it. The type's create action decides
    /// whether the profile may create it.
    /// </summary>
    public Task<Document> CreateNewDocument(DocumentType documentType, Profile profile, Guid documentId)
    {
        var document = documentType.CreateDraft(profile, documentId);
        if (!documentType.CreateAction.CanExecute(document, profile))
        {
            throw new LackPermissionException($"Профиль «{profile}» не может создать документ «{documentType.Name}»");
        }

        Cache[document.Id] = new CachedDocument(document, null);
        return Task.FromResult(document);
    }

    /// <summary>
    /// One operation of its own: a fresh business transaction context (the client application
    /// carried over), one change list saved once at the end, the jobs run after the save.
    /// </summary>
    public async Task ExecuteTransaction(Guid documentId, Func<Task<Document>> transaction)
    {
        var application = BussinessTransactionContext.ClientApplication;
        var held = HeldLocks.Value ?? ImmutableHashSet<Guid>.Empty;
        var locked = !held.Contains(documentId);
        if (locked)
        {
            await DocumentLocks.EnterLock(documentId);
            HeldLocks.Value = held.Add(documentId);
        }

        try
        {
            using (StaticBusinessTransactionContext.Begin())
            {
                BussinessTransactionContext.Initialize(application);
                await RunOperation(async () =>
                {
                    var document = await transaction();
                    if (document != null)
                    {
                        Track(document).Changed = true;
                    }
                });
            }
        }
        finally
        {
            if (locked)
            {
                HeldLocks.Value = held;
                DocumentLocks.ExitLock(documentId);
            }
        }
    }

    /// <summary>
    /// What the commands run in the work change is saved once, when it ends, and nothing of it when
    /// one of them is refused or fails.
    /// </summary>
    public Task ExecuteOperation(Func<Task> operation) => RunOperation(operation);

    /// <summary>
    /// Validation comes first, then the profile's right to the command in the document's state;
    /// either refuses before anything changes. Commands that actions and triggers run meanwhile
    /// join the same operation.
    /// </summary>
    public async Task ExecuteCommand(IDocumentCommand command)
    {
        var document = command.Document ?? throw new ValidationException("Команда не относится ни к одному документу");
        var action = document.Type.GetActionFor(command)
            ?? throw new UnprocessableEntityException($"Документ «{document.Type}» не выполняет команду {command.GetType().Name}");

        await action.ValidateAsync(command);

        if (!action.CanExecute(document, command.Profile))
        {
            throw new LackPermissionException($"Команда {command.GetType().Name} недоступна профилю «{command.Profile}» для документа в состоянии {document.State}");
        }

        await RunOperation(async () =>
        {
            var cached = Track(document);
            var original = cached.Original ??= document.ToDataDTO();
            var historyItem = new DocumentHistoryItem
            {
                Profile = command.Profile,
                Command = command,
                Date = SystemTime.Now
            };
            historyItem.DocumentSnapshotId = historyItem.Id;
            command.HistoryItem = historyItem;

            await action.ExecuteAsync(command);
            document.History.Add(historyItem);

            await ExecuteTriggers(document.Type, action, command);

            // The command's saved draft is done with once the command has run.
            if (document.CommandDrafts.Find(x => x.Id == (command as Entity)?.Id) is { } draft)
            {
                document.CommandDrafts.Remove(draft);
                CommandDraftStorage.Delete(draft);
            }

            // The snapshot of the history item is the document as the operation read it, which is
            // also the original the save compares the changed document with.
            DocumentStorage.SaveHistoryItem(original, historyItem);
            cached.Changed = true;
        });
    }

    /// <summary>
    /// Depth first, in the order of each list: the triggers subscribed to an action or trigger run
    /// right after it, each when its CanExecute holds at that moment.
    /// </summary>
    private static async Task ExecuteTriggers(DocumentType type, IDocumentActionOrTrigger source, IDocumentCommand command)
    {
        foreach (var trigger in type.GetTriggersFor(source))
        {
            if (!trigger.CanExecute(command))
            {
                continue;
            }

            await trigger.Execute(command);
            await ExecuteTriggers(type, trigger, command);
        }
    }

    public IDocumentAction? GetActionFor<TCommand>(Document document, Profile profile)
        where TCommand : IDocumentCommand
    {
        var action = GetAllActionsFor(document, profile).SingleOrDefault(x => x.CommandType == typeof(TCommand));
        return action != null && action.CanExecute(document, profile) ? action : null;
    }

    /// <summary>
    /// The type's list for the document and the client application of the operation.
    /// </summary>
    public IReadOnlyList<IDocumentAction> GetAllActionsFor(Document document, Profile profile)
    {
        return document.Type.GetActionsFor(document, profile, BussinessTransactionContext.ClientApplication);
    }

    public IReadOnlyList<TCommand> GetCommandsBlanksFor<TCommand>(Document document, Profile profile)
        where TCommand : IDocumentCommand
    {
        var action = GetAllActionsFor(document, profile).SingleOrDefault(x => x.CommandType == typeof(TCommand));
        if (action == null)
        {
            return Array.Empty<TCommand>();
        }

        return action.CreateBlanks(document, profile).OfType<TCommand>().ToList();
    }

    /// <summary>
    /// The document becomes the operation's copy; one not read in this operation is taken as it is
    /// now for its original.
    /// </summary>
    private static CachedDocument Track(Document document)
    {
        if (!Cache.TryGetValue(document.Id, out var cached) || !ReferenceEquals(cached.Document, document))
        {
            cached = new CachedDocument(document, document.ToDataDTO());
            Cache[document.Id] = cached;
        }

        return cached;
    }

    /// <summary>
    /// The outermost run saves: each changed document, and each created in the operation, goes into
    /// the change list (and its search index entry is queued to be rebuilt), the list is saved, the
    /// section counters follow each saved document, then the queued jobs are scheduled. A failed run
    /// leaves nothing of its own to save later.
    /// </summary>
    private static async Task RunOperation(Func<Task> work)
    {
        var depth = Depth;
        depth.Value++;
        try
        {
            await work();
        }
        catch
        {
            if (depth.Value == 1)
            {
                Cache.Clear();
                ChangeStorage.PendingChangeLists.Clear();
                PendingJobs.TakeAll();
            }

            throw;
        }
        finally
        {
            depth.Value--;
        }

        if (depth.Value > 0)
        {
            return;
        }

        foreach (var cached in Cache.Values.Where(x => x.Changed || x.Original == null))
        {
            DocumentStorage.Update(cached.Document);
            PendingJobs.AddDocumentTokensChangedJob(cached.Document);
            cached.Changed = false;
        }

        // The section counters see each saved document as stored before and after the save.
        var counters = Service<ICounterUpdateService>.GetInstance();
        var saved = ChangeStorage.PendingChangeLists.SelectMany(x => x).OfType<SaveDocumentChange>().Where(x => x.ChangedDocument != null).ToList();
        saved.Where(x => !x.IsNew).ForEach(x => counters.OnBeforeUpdateDocument(x.ChangedDocument));
        await ChangeStorage.SaveChanges();
        foreach (var change in saved)
        {
            if (change.IsNew)
                counters.OnNewDocument(change.ChangedDocument);
            else
                counters.OnAfterUpdateDocument(change.ChangedDocument);
        }

        await Service<IJobService>.GetInstance().SchedulePendingJobs();

        // What was saved is what the next read compares with.
        foreach (var cached in Cache.Values)
        {
            cached.Original = cached.Document.ToDataDTO();
        }
    }

    private sealed class CachedDocument(Document document, DocumentDataDTO? original)
    {
        public Document Document { get; } = document;

        public DocumentDataDTO? Original { get; set; } = original;

        public bool Changed { get; set; }
    }
}

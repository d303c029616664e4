/*
 * Saves data DTOs through ChangeStorage and reads them back through the data services, each step
 * wrapped in a business transaction context of its own. The constructor builds a provider from
 * AddStorage with an in-memory database and in-memory Hangfire storage, registers a tag converter
 * and its Mapper map, and points Common.Service at the provider, through which
 * Service<T>.GetInstance resolves. Changes are collected by Add or Create and then written by
 * SaveChanges.
 */
using System.Data;
using System.Text.Json;
using Demands.Core;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.DTO.Discussion;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Storage;
using Hangfire;
using Hangfire.InMemory;
using Hangfire.Storage;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests;

/// <summary>
/// The storages of Core's Data/API run against the in-memory provider, joined as the composition
/// root joins them. Tests that point the static locator somewhere belong to this collection.
/// </summary>
[Collection("Service locator")]
public class StorageTests
{
    private readonly ServiceProvider _provider;
    /// <summary>
    /// Hangfire in-memory storage shared by the job clients below, so the last test can read its
    /// queues and recurring jobs.
    /// </summary>
    private readonly InMemoryStorage _jobs = new();

    public StorageTests()
    {
        // Only the "Demands" connection is configured, on the in-memory provider.
        var configuration = new DemandsConfiguration
        {
            ConnectionStrings = new Dictionary<string, DemandsConfiguration.ConnectionStringEntry>
            {
                ["Demands"] = new() { Provider = WellKnownDatabaseProviders.InMemory }
            }
        };
        var services = new ServiceCollection();
        services.AddStorage(configuration);
        services.AddSingleton<IBackgroundJobClient>(new BackgroundJobClient(_jobs));
        services.AddSingleton<IRecurringJobManager>(new RecurringJobManager(_jobs));
        services.AddSingleton<IDTOConverter, TagDataConverter>();
        // DTOConverter gets every registered IDTOConverter, which here is the tag converter alone.
        services.AddSingleton(x => new DTOConverter(x.GetServices<IDTOConverter>()));
        _provider = services.BuildServiceProvider();
        // The Mapper is static and must know the Tag to TagDataDTO map in both directions before
        // TagDataConverter uses it.
        Mapper.Initialize(x => x.CreateMap<Tag, TagDataDTO>().ReverseMap());
        // Every Service<T>.GetInstance call below resolves through this provider.
        Common.Service.GetInstance = _provider.GetService;
        Common.Service.GetInstances = _provider.GetServices;
    }

    /// <summary>
    /// One operation, with a business transaction context of its own.
    /// </summary>
    private static async Task<T> Operation<T>(Func<Task<T>> action)
    {
        // The context is disposed only after the awaited action finishes, so the whole async
        // operation runs inside it.
        using var _ = StaticBusinessTransactionContext.Begin();
        return await action();
    }

    /// <summary>
    /// Untyped actions reuse the generic overload with a dummy result of 0.
    /// </summary>
    private static Task Operation(Func<Task> action) => Operation(async () => { await action(); return 0; });

    /// <summary>
    /// The data converter the converters part registers for tags, mapping through the storage's Mapper.
    /// </summary>
    private class TagDataConverter : IDTOConverter
    {
        public DTOConverterMark Mark => DTOConverterMark.Data;
        public Type Type => typeof(Tag);
        public Type DTOType => typeof(TagDataDTO);
        public object ConvertToDTO(object obj) => Mapper.Map<TagDataDTO>(obj);
        public object ConvertFromDTO(object dto, Document document = null) => Mapper.Map<Tag>(dto);
    }

    /// <summary>
    /// TypeId is random and CreateDate fixed; Number is what GetByNumber finds the document by.
    /// </summary>
    private static DocumentDataDTO NewDocument(string title, string number) =>
        new() { Id = Guid.NewGuid(), Title = title, Number = number, TypeId = Guid.NewGuid(), CreateDate = new DateTime(2025, 3, 1) };

    private static Task SaveNew(DocumentDataDTO document) => Operation(() =>
    {
        ChangeStorage.Add(new SaveDocumentChange(document.Id) { IsNew = true, ChangedDocument = document });
        return ChangeStorage.SaveChanges();
    });

    [Fact]
    public async Task Document_is_saved_with_its_history_and_snapshot()
    {
        var document = NewDocument("Служебная записка", "2503-1");
        // The snapshot is stored under the history item's id, which is the key GetSnapshot reads
        // it back by.
        var historyItem = new DocumentHistoryItemDataDTO { Id = Guid.NewGuid(), CommandType = "CreateDocumentCommand", Date = new DateTime(2025, 3, 1) };
        await Operation(() =>
        {
            var change = new SaveDocumentChange(document.Id) { IsNew = true, ChangedDocument = document };
            change.DocumentHistory.Add(historyItem);
            change.DocumentSnapshots.Add(new DocumentSnapshotDataDTO { Id = historyItem.Id, DocumentSnapshot = NewDocument("Черновик", null) });
            ChangeStorage.Add(change);
            return ChangeStorage.SaveChanges();
        });

        var (stored, snapshot, id) = await Operation(async () =>
        {
            var data = Service<IDocumentDataService>.GetInstance();
            return (await data.GetByNumber("2503-1"), await data.GetSnapshot(historyItem.Id), await data.GetIdByNumber("2503-1"));
        });

        Assert.Equal("Служебная записка", stored.Title);
        Assert.Equal(document.Id, id);
        // Reading by number also brings the saved history along.
        Assert.Equal(historyItem.Id, Assert.Single(stored.History).Id);
        Assert.Equal("Черновик", snapshot.Title);
    }

    [Fact]
    public async Task Tag_and_discussion_message_are_read_back_by_document()
    {
        var document = NewDocument("Приказ", "2503-2");
        await SaveNew(document);
        var tag = new Tag { Id = Guid.NewGuid(), Text = "срочно", DocumentId = document.Id, HolderType = HolderType.System };
        var message = new DiscussionMessageDataDTO { Id = Guid.NewGuid(), Text = "Прошу согласовать", DocumentId = document.Id, CreateTime = DateTime.Now };
        // The readout points at the message by MessageId, and its reader's employee id later shows
        // up in the discussion of the document details.
        var readout = new DiscussionMessageReadoutDataDTO { Id = Guid.NewGuid(), MessageId = message.Id, ReaderProfileRealEmployeeId = Guid.NewGuid() };
        await Operation(() =>
        {
            TagStorage.Create(tag);
            ChangeStorage.Create(message);
            ChangeStorage.Create(readout);
            return ChangeStorage.SaveChanges();
        });

        var (tags, storedMessage, details) = await Operation(async () => (
            await TagStorage.GetByDocument(document.Id),
            await Service<IDiscussionDataService>.GetInstance().Get(message.Id),
            await Service<IDocumentDataService>.GetInstance().GetDetails(document.Id)));

        Assert.Equal("срочно", Assert.Single(tags).Text);
        Assert.Equal("Прошу согласовать", storedMessage.Text);
        Assert.Equal(readout.Id, Assert.Single(storedMessage.Readouts).Id);
        Assert.Equal(readout.ReaderProfileRealEmployeeId, Assert.Single(Assert.Single(details.Discussion).ReadersEmployeesIds));
    }

    [Fact]
    public async Task Profile_history_item_marked_as_read_leaves_the_unread_list()
    {
        var employeeId = Guid.NewGuid();
        var item = new ProfileHistoryItemDataDTO { Id = Guid.NewGuid(), ReceiverRealEmployeeId = employeeId, IsRead = false, Type = "Approvement", ToOrgUnitIds = [] };
        await Operation(() =>
        {
            ChangeStorage.Create(item);
            return ChangeStorage.SaveChanges();
        });
        // Read before marking, so the item is first seen as unread.
        var unreadBefore = await Operation(() => Service<IProfileHistoryDataService>.GetInstance().GetUnreadIds(employeeId));

        await Operation(() =>
        {
            // The change names the items by id to mark them read.
            ChangeStorage.Add(new MarkProfileHistoryItemsAsReadChange { UnreadProfileHistoryItemsIds = [item.Id] });
            return ChangeStorage.SaveChanges();
        });
        var (unreadAfter, stored) = await Operation(async () =>
        {
            var history = Service<IProfileHistoryDataService>.GetInstance();
            // unreadOnly: false returns the item even after it is read, so its IsRead can be
            // checked.
            return (await history.CountOfUnread(employeeId), await history.Search(employeeId, unreadOnly: false));
        });

        Assert.Equal(item.Id, Assert.Single(unreadBefore));
        Assert.Equal(0, unreadAfter);
        Assert.True(Assert.Single(stored).IsRead);
    }

    [Fact]
    public async Task Serializable_save_refuses_a_concurrent_change_of_the_same_data()
    {
        var document = NewDocument("Исходное название", "2503-3");
        await SaveNew(document);
        var original = await Operation(() => Service<IDocumentDataService>.GetInstance().Get(document.Id));

        Task Save(Action<DocumentDataDTO> edit, SaveIsolationLevel isolationLevel) => Operation(async () =>
        {
            // A JSON round trip gives each save its own copy of the original values, so every edit
            // starts from the same stale state.
            var changed = JsonSerializer.Deserialize<DocumentDataDTO>(JsonSerializer.Serialize(original));
            edit(changed);
            DocumentStorage.AddOriginalSnapshotForUpdate(original);
            DocumentStorage.Update(changed);
            await ChangeStorage.SaveChanges(isolationLevel);
        });

        // Each edit starts from the same original, as two operations running at once would.
        await Save(x => x.Title = "Первая правка", SaveIsolationLevel.Serializable);
        // This edit also starts from the stale original but changes only Text, which the first
        // save left alone, and it is accepted.
        await Save(x => x.Text = "Другое поле", SaveIsolationLevel.Serializable);
        // Changing Title again from the stale original collides with the first save's Title and is
        // refused.
        await Assert.ThrowsAsync<DBConcurrencyException>(() => Save(x => x.Title = "Вторая правка", SaveIsolationLevel.Serializable));
        // Read after the refusal, so it shows both accepted edits and nothing of the refused one.
        var kept = await Operation(() => Service<IDocumentDataService>.GetInstance().Get(document.Id));
        // Under ReadCommitted the same stale edit is not refused and overwrites the title.
        await Save(x => x.Title = "Вторая правка", SaveIsolationLevel.ReadCommitted);
        var overwritten = await Operation(() => Service<IDocumentDataService>.GetInstance().Get(document.Id));

        Assert.Equal(("Первая правка", "Другое поле"), (kept.Title, kept.Text));
        Assert.Equal("Вторая правка", overwritten.Title);
    }

    [Fact]
    public async Task Saved_jobs_are_handed_to_hangfire_queues()
    {
        await Operation(() =>
        {
            // Both jobs are scheduled inside an operation and saved: the high-priority one lands
            // in the "high" queue, and the low-priority recurring one is registered on "low".
            Core.Data.API.JobStorage.ScheduleHighPriorityJob(() => Task.Delay(1));
            Core.Data.API.JobStorage.ScheduleRecurringJob("nightly", () => Task.Delay(1), Cron.Daily(), JobPriority.Low);
            return ChangeStorage.SaveChanges();
        });

        Assert.Equal(1, _jobs.GetMonitoringApi().EnqueuedCount("high"));
        Assert.Equal("low", Assert.Single(_jobs.GetConnection().GetRecurringJobs(), x => x.Id == "nightly").Job.Queue);
    }
}

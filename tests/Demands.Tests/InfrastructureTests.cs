/*
 * Builds the infrastructure container the way the composition root does and checks four paths
 * through it. Documents are upserted into the search engine and queried by type and year tokens,
 * with a customizer that makes year tokens an AND query. Data seeding runs twice against fakes of
 * the org relation and group services that count what they store. A migration patch rewrites a
 * stored document's custom field when it is read, and a recurring job is picked up by a Hangfire
 * server over in-memory storage. Build points the process-wide service locator at each new
 * provider, so these tests share the collection that keeps them from running alongside others that
 * repoint it.
 */
using Demands.Application.Extensions;
using Demands.Core;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Search;
using Demands.Infrastructure.DataSeeding;
using Demands.Infrastructure.Jobs;
using Demands.Infrastructure.Patches;
using Demands.Infrastructure.Public.Extensions;
using Demands.Infrastructure.Search;
using Demands.Infrastructure.Search.Documents.Customization;
using Demands.Services;
using Demands.Services.Search;
using Demands.Services.Types.Factories;
using Demands.Storage.Patches;
using Demands.Tests.Services;
using Hangfire;
using Hangfire.InMemory;
using Hangfire.Storage;
using Microsoft.Extensions.DependencyInjection;
using Salazki.SearchEngine;
using Token = Demands.Core.Model.Search.Token;

namespace Demands.Tests;

/// <summary>
/// The infrastructure as the composition root joins it: AddInfrastructureServices over the part's
/// assembly, AddInfrastructure, then the start.
/// </summary>
[Collection("Service locator")]
public class InfrastructureTests
{
    /// <summary>
    /// One instance is registered in every provider and is also passed to the index initialization,
    /// so the container and the index see the same settings.
    /// </summary>
    private static readonly DemandsConfiguration Configuration = new();

    /// <summary>
    /// Logging and the configuration are registered before the infrastructure so its services can
    /// resolve them. The callback runs last, and the container resolves a single service from its
    /// last registration, so whatever the callback adds replaces the infrastructure's own
    /// registration for that service.
    /// </summary>
    private static ServiceProvider Build(Action<IServiceCollection>? configure = null)
    {
        var services = new ServiceCollection();
        services.AddLogging();
        services.AddSingleton(Configuration);
        services.AddInfrastructureServices(typeof(SearchEngine).Assembly);
        services.AddInfrastructure();
        configure?.Invoke(services);
        var provider = services.BuildServiceProvider();
        // Repoints the static locator at this provider, so code that resolves through it during
        // the test reaches these registrations and not the previous test's provider.
        Common.Service.GetInstance = provider.GetService;
        Common.Service.GetInstances = provider.GetServices;
        return provider;
    }

    [Fact]
    public async Task Tokens_of_a_definition_are_joined_negated_and_customized_in_the_query()
    {
        // The customizer is registered only in this provider, so the AND behaviour for year tokens
        // applies to this test alone.
        using var provider = Build(x => x.AddSingleton<TokenDefinitionCustomizer, AllYearsCustomizer>());
        // The index has to be initialized before the first upsert or search.
        await provider.GetRequiredService<ISearchIndexProvider>().InitializeAsync(Configuration, default);
        var engine = provider.GetRequiredService<ISearchEngine>();
        var tokens = provider.GetRequiredService<ITokenFactory>();
        var definitions = provider.GetRequiredService<TokenDefinitionProvider>();
        // A new employee whose id is the only holder passed to searches; every document grants it
        // access, so the holder filter keeps all three documents.
        var reader = new Employee();
        var (letter, order) = (new DocumentType { Name = "Письмо" }, new DocumentType { Name = "Приказ" });

        DocumentDetails Create(DocumentType type, int year, Employee holder)
        {
            // Only the year of the creation date differs between documents of the same type, and
            // year queries below are matched against it: Year(2025) with the letter type keeps
            // only position 0.
            var document = new Document { Type = type, CreateDate = new DateTime(year, 3, 5) };
            document.AccessList.Add(new DocumentAccessPermission { ReceiverEmployee = holder });
            return new DocumentDetails(document);
        }

        // Position 0 is the 2025 letter, 1 the 2025 order and 2 the 2024 letter; the assertions
        // refer to documents by these positions.
        var documents = new[] { Create(letter, 2025, reader), Create(order, 2025, reader), Create(letter, 2024, reader) };
        await engine.Upsert(documents);
        // A year token takes the numeric year itself as its id and is built directly, not through
        // the token factory.
        Token Year(int year) => new(TokenIds.Of((long)year), definitions.Year);
        // Sends one query (a single token list) for the one holder, takes the first result list
        // and sorts it, so comparisons ignore ranking order.
        async Task<Guid[]> Find(params Token[] query) =>
            (await engine.SearchDocumentIds([query], [reader.Id], default))[0].Order().ToArray();
        // Maps positions to ids and sorts them the same way Find does, so equal sets compare
        // equal.
        Guid[] Ids(params int[] indexes) => indexes.Select(x => documents[x].Id).Order().ToArray();

        Assert.Equal(Ids(0, 2), await Find(tokens.Create(definitions.DocumentType, letter.Id)));
        // Two tokens of the same definition are alternatives: letter or order matches all three
        // documents.
        Assert.Equal(Ids(0, 1, 2), await Find(tokens.Create(definitions.DocumentType, letter.Id), tokens.Create(definitions.DocumentType, order.Id)));
        // A negated token excludes letters and leaves only the order at position 1.
        Assert.Equal(Ids(1), await Find(tokens.Create(definitions.DocumentType, letter.Id, isNegative: true)));
        // Tokens of different definitions must all match: letter and 2025 leave only position 0.
        Assert.Equal(Ids(0), await Find(tokens.Create(definitions.DocumentType, letter.Id), Year(2025)));
        // The customizer asks for every year given, which no document has at once.
        Assert.Empty(await Find(Year(2025), Year(2024)));
        // Check evaluates one document against a query without searching the index. The 2024
        // letter passes a single-year query, which shows the empty result above comes from the AND
        // rule and not from year tokens failing to match.
        Assert.True(engine.Check(documents[2], [Year(2024)], [reader.Id]));
    }

    [Fact]
    public async Task Seeding_twice_adds_the_relation_types_and_groups_once()
    {
        // Both fakes stay in locals so their counters can be read after seeding.
        var (relations, groups) = (new OrgRelations(), new OrgGroups());
        // These are added after AddInfrastructure, so they replace the infrastructure's
        // registrations for the same interfaces.
        using var provider = Build(x => x
            .AddSingleton<IOrgRelationService>(relations)
            .AddSingleton<IOrgGroupService>(groups)
            .AddSingleton<IOrgGroupComponentService>(new NoComponents()));
        var runner = provider.GetRequiredService<DataSeedRunner>();

        await runner.Seed(default);
        // Counts after the first run are the baseline that the second run must leave unchanged.
        var (types, created) = (relations.Types.Count, groups.Created);
        await runner.Seed(default);

        Assert.Contains(OrgRelationType.OrgGroupEditorId, relations.Types.Keys);
        Assert.True(groups.Exists(Core.Model.WellKnown.OrgGroups.FacsimileCollectorsId));
        // An unchanged type count, Added equal to that count, and an unchanged Created together
        // show that every successful add happened in the first run. A repeated Create would have
        // thrown from Dictionary.Add anyway.
        Assert.Equal((types, types, created), (relations.Types.Count, relations.Added, groups.Created));
    }

    [Fact]
    public async Task A_patch_moves_the_field_of_a_stored_document_once_however_often_it_is_read()
    {
        // The host scans the test assembly as well, so ContractorPatch is registered among the
        // migration patches, exactly once, as the next line checks.
        using var host = new ServicesHost(x => x.AddInfrastructureServices(typeof(InfrastructureTests).Assembly));
        Assert.Single(host.Get<IEnumerable<IDocumentMigrationPatch>>().OfType<ContractorPatch>());
        var id = Guid.NewGuid();
        // The document is saved inside an operation scope under the old key contractorId, so the
        // patch has a field to move when the document is read.
        using (host.BeginOperation())
        {
            ChangeStorage.Add(new SaveDocumentChange(id)
            {
                IsNew = true,
                ChangedDocument = new DocumentDataDTO { Id = id, TypeId = DemandTypeFactory.DocumentTypeId, Title = "Договор", CustomFields = { ["contractorId"] = "ООО Ромашка" } }
            });
            await ChangeStorage.SaveChanges();
        }

        // The counter is reset after saving so that only reads are counted. It is static because
        // the container, not the test, creates the patch instance.
        ContractorPatch.Applied = 0;
        // Two reads: the patch has to run on the first and be skipped on the second.
        await host.Get<IDocumentDataService>().Get(id);
        var stored = await host.Get<IDocumentDataService>().Get(id);

        // After two reads the patch has run once, the value sits under contractor and the old key
        // is gone.
        Assert.Equal((1, "ООО Ромашка", false), (ContractorPatch.Applied, stored.CustomFields["contractor"], stored.CustomFields.ContainsKey("contractorId")));
        // The stored versions record the patch's date, which is parsed back here and compared with
        // the patch's own PatchDate.
        Assert.Equal(new ContractorPatch().PatchDate, DateOnly.Parse(stored.Versions[Guid.Empty]));
    }

    [Fact]
    public async Task Scheduled_job_is_executed_by_the_server()
    {
        // AddJobSchedulers over the test assembly registers the schedulers declared there,
        // CountingJob among them.
        using var provider = Build(x => x.AddJobSchedulers(typeof(InfrastructureTests).Assembly));
        // The completion source is static and can complete only once, so each run gets a fresh
        // one.
        CountingJob.Executed = new TaskCompletionSource();

        // In-memory storage keeps the server off any database; the returned server is disposed
        // when the test ends.
        using var server = RecurringJobRunner.Start(provider, new InMemoryStorage());
        // Reads the global JobStorage.Current, so Start has to have set it; the job is found by
        // the id CountingJob declares.
        var scheduled = Assert.Single(Hangfire.JobStorage.Current.GetConnection().GetRecurringJobs(), x => x.Id == "counting");
        // The daily cron and the normal-priority queue are the values the scheduler registered.
        Assert.Equal((Cron.Daily(), JobQueues.NormalPriority), (scheduled.Cron, scheduled.Queue));
        // Triggering enqueues the job at once instead of waiting for the daily schedule; the id is
        // read from a new instance because JobId is an instance property.
        RecurringJob.TriggerJob(new CountingJob().JobId);

        // Waits until ExecuteJob completes the source; WaitAsync throws a TimeoutException after
        // 30 seconds if the server never runs the job.
        await CountingJob.Executed.Task.WaitAsync(TimeSpan.FromSeconds(30));
    }

    /// <summary>
    /// Customizes the year definition so that several year tokens in one query must all match,
    /// instead of any one of them.
    /// </summary>
    private class AllYearsCustomizer(TokenDefinitionProvider definitions, ITokenFactory tokens) : TokenDefinitionCustomizer(definitions, tokens)
    {
        public override TokenDefinition Definition => TokenDefinitions.Year;

        public override bool UseAndTokenQueryBehaviour => true;
    }

    /// <summary>
    /// Counts each run of the inherited patch and then applies that patch unchanged.
    /// </summary>
    private class ContractorPatch : IncomingCorrespondencePatch
    {
        /// <summary>
        /// Static because the container builds the instance; the test reads and resets it directly.
        /// </summary>
        public static int Applied { get; set; }

        protected override void ApplyPatch(Document document, DocumentDataDTO dataDTO)
        {
            Applied++;
            base.ApplyPatch(document, dataDTO);
        }
    }

    /// <summary>
    /// In-memory group store that counts successful creations. Create uses Dictionary.Add, so
    /// creating a group whose id already exists throws.
    /// </summary>
    private class OrgGroups : IOrgGroupService
    {
        private readonly Dictionary<Guid, OrgGroup> _groups = [];
        public int Created { get; private set; }

        public OrgGroup? Get(Guid id) => _groups.GetValueOrDefault(id);
        public bool Exists(Guid id) => _groups.ContainsKey(id);

        public Task Create(OrgGroup orgGroup)
        {
            _groups.Add(orgGroup.Id, orgGroup);
            Created++;
            return Task.CompletedTask;
        }

        public Task Edit(OrgGroup orgGroup)
        {
            _groups[orgGroup.Id] = orgGroup;
            return Task.CompletedTask;
        }

        /// <summary>
        /// These members throw on any call, so seeding that reached them would fail the test.
        /// </summary>
        public OrgGroupComposition GetComposition(OrgGroup orgGroup) => throw new NotSupportedException();
        public OrgGroupComposition GetComposition(Guid orgGroupId) => throw new NotSupportedException();
        public bool CheckGroupHasAnyHolder(OrgGroup orgGroup, IEnumerable<Guid> holderIds) => throw new NotSupportedException();
        public bool CanDownloadRestrictiveDocument(Document document, Employee employee) => throw new NotSupportedException();
    }

    /// <summary>
    /// Returns no token groups for any search, so component lookups made during seeding find
    /// nothing.
    /// </summary>
    private class NoComponents : IOrgGroupComponentService
    {
        public Task<List<OrgTokenGroup>> SearchTokens(string term, OrgGroupComponentType type, IEnumerable<OrgToken> chosenTokens, ISet<string>? definitions = null) =>
            Task.FromResult(new List<OrgTokenGroup>());
    }

    /// <summary>
    /// Relation-type store keyed by type id. TryAdd refuses a duplicate id, and only a successful
    /// add is counted.
    /// </summary>
    private class OrgRelations : IOrgRelationService
    {
        public Dictionary<Guid, OrgRelationType> Types { get; } = [];
        public int Added { get; private set; }

        public bool TryAddRelationType(OrgRelationType orgRelationType)
        {
            if (!Types.TryAdd(orgRelationType.Id, orgRelationType))
                return false;
            Added++;
            return true;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a type id that was never added.
        /// </summary>
        public OrgRelationType GetType(Guid typeId) => Types[typeId];
        /// <summary>
        /// All relation queries return empty sequences, and UpdateRelations does nothing.
        /// </summary>
        public IEnumerable<EmployeeOrgUnitRelation> GetEmployeeOrgUnitRelations(OrgUnit orgUnit) => [];
        public IEnumerable<EmployeeOrgUnitRelation> GetEmployeeOrgUnitRelations(Employee employee) => [];
        public IEnumerable<OrgRelation<Employee, Appointment>> GetEmployeeAppointmentRelations(Appointment appointment) => [];
        public IEnumerable<OrgRelation<Employee, Appointment>> GetEmployeeAppointmentRelations(Employee employee) => [];
        public IEnumerable<OrgRelation<Employee, Employee>> GetPrincipalEmployeesRelations(Employee dependentEmployee) => [];
        public IEnumerable<OrgRelation<Employee, Employee>> GetDependentEmployeesRelations(Employee principalEmployee) => [];
        public IEnumerable<OrgRelation<Appointment, Appointment>> GetPrincipalAppointmentsRelations(Appointment dependentAppointment) => [];
        public IEnumerable<OrgRelation<Appointment, Appointment>> GetDependentAppointmentsRelations(Appointment principalAppointment) => [];
        public IEnumerable<OrgRelation<Employee, OrgGroup>> GetEmployeeOrgGroupRelations(Employee employee) => [];
        public IEnumerable<OrgRelation<OrgUnit, OrgUnit>> GetPrincipalOrgUnitsRelations(OrgUnit dependentOrgUnit) => [];
        public IEnumerable<OrgRelation<OrgUnit, OrgUnit>> GetDependentOrgUnitsRelations(OrgUnit principalOrgUnit) => [];
        public IEnumerable<OrgRelation<Appointment, OrgUnit>> GetAppointmentOrgUnitRelations(OrgUnit orgUnit) => [];
        public IEnumerable<OrgRelation<Appointment, OrgUnit>> GetAppointmentOrgUnitRelations(Appointment appointment) => [];
        public IEnumerable<IOrgRelation> GetByTypeId(Guid relationTypeId) => [];
        public Task UpdateRelations(IEnumerable<IOrgRelation> relationsToAdd, IEnumerable<IOrgRelation> relationsToRemove) => Task.CompletedTask;
    }
}

/// <summary>
/// Recurring job for the scheduling test: it runs daily on the normal queue, and executing it
/// completes the static source the test awaits.
/// </summary>
public class CountingJob : RecurringJobScheduler<CountingJob>
{
    /// <summary>
    /// Static so the test and the instance the job server creates share the same source; the test
    /// replaces it before each run.
    /// </summary>
    public static TaskCompletionSource Executed { get; set; } = new();

    public override string JobId => "counting";

    protected override string CronExpression => Cron.Daily();

    protected override Task ExecuteJob()
    {
        // TrySetResult is used rather than SetResult, so a second execution does not throw on an
        // already completed source.
        Executed.TrySetResult();
        return Task.CompletedTask;
    }
}

/*
 * Exercises document search end to end through a ServicesHost over the example org data, with mail
 * written to a temporary pickup directory that Dispose removes. Documents reach the index in two
 * ways. IndexDocument and several tests hand a DocumentDetails straight to the engine's Update, so
 * the document exists only in the index. SavedDemand executes a create command through the
 * document service, and the index catches up later, so tests built on it wait through
 * ServicesHost.Indexed. Queries run either through DocumentSearchService with explicit holders or
 * through the API services as the user signed in on the host. The last tests cover the admin's
 * text regeneration and test mail.
 */
using Demands.Application.Public.Api;
using Demands.Application.View;
using Demands.Core;
using Demands.Core.Configurations;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Contractors;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Search;
using Demands.Core.Model.Signatures;
using Demands.DTO.Discussion;
using Demands.DTO.Search;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Jobs;
using Demands.Services.OrgStructure;
using Demands.Services.Search;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Demands.Tests.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Search;

/// <summary>
/// Search through the composition root over the example's org data: a document indexed by the
/// search engine is found for its holders, by its tokens, by the per-user statuses of the section
/// tabs and by each definition search offers, sorted by the token its sort field names, and listed
/// with its type, author and discussion; its tags are offered to those who see them; its text
/// survives the admin's regeneration.
/// </summary>
[Collection("Service locator")]
public class DocumentSearchTests : IDisposable
{
    /// <summary>
    /// The chief accountant, the lawyer who writes the documents and the director's secretary, who
    /// holds none of them.
    /// </summary>
    private static readonly Guid PetrovaAppointment = Guid.Parse("40000000-0000-0000-0000-000000000002");
    private static readonly Guid SmirnovAppointment = Guid.Parse("40000000-0000-0000-0000-000000000006");
    private static readonly Guid VolkovaAppointment = Guid.Parse("40000000-0000-0000-0000-000000000007");

    /// <summary>
    /// A unique directory per test instance, so the mail check finds only this test's message.
    /// </summary>
    private readonly string _mailDirectory = Path.Combine(Path.GetTempPath(), "demands-mail-" + Guid.NewGuid());
    private readonly ServicesHost _host;

    public DocumentSearchTests()
    {
        // Mail goes to a pickup directory, so the mail test can read the message as a file.
        _host = new ServicesHost(x => x.AddSingleton(new EmailConfiguration { From = "demands@romashka.ru", PickupDirectoryLocation = _mailDirectory }));
    }

    public void Dispose()
    {
        _host.Dispose();
        if (Directory.Exists(_mailDirectory))
        {
            Directory.Delete(_mailDirectory, true);
        }
    }

    private T Get<T>() where T : notnull => _host.Get<T>();

    /// <summary>
    /// Personal profile of the appointment's holder; its GetHolders list is the access filter that
    /// every query below passes.
    /// </summary>
    private Profile Personal(Guid appointmentId) => Profile.CreatePersonal(Get<IAppointmentService>().Get(appointmentId));

    private TokenDefinitionProvider Definitions => Get<TokenDefinitionProvider>();

    /// <summary>
    /// Written by Smirnov, on Petrova's signature now, with the tags given.
    /// </summary>
    private async Task<Document> IndexDocument(DocumentType type, params Tag[] tags)
    {
        // The Approving state, together with the started slot added below, is what puts the
        // document in the chief accountant's on-sign tab.
        var document = new Document
        {
            Type = type,
            Title = "Поставка бумаги",
            State = DocumentState.Approving,
            CreateDate = new DateTime(2026, 3, 5),
            AuthorProfile = Personal(SmirnovAppointment)
        };
        document.AddApprovementSlot(Get<IAppointmentService>().Get(PetrovaAppointment), "Согласующий", 1).ApprovementState = ApprovementState.Started;
        // Only the index receives the document; it is never stored, which the job test relies on.
        await Get<ISearchEngine>().Update(new DocumentDetails(document) { Tags = tags.ToList() });
        return document;
    }

    private Employee Employee(string login) => Get<DemandsOrganizationView>().DomainLoginEmployeeMap[login];

    /// <summary>
    /// A memo of Smirnov to Petrova through his chief Kuznetsova, saved through the engine (the index
    /// takes it in by a job).
    /// </summary>
    private async Task<Document> SavedDemand()
    {
        var documents = Get<IDocumentService>();
        var author = Profile.CreatePersonal(Employee("smirnov").MainAppointment);
        var type = Get<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId);
        // The service creates the document first; the type's create action then has to give
        // exactly one blank, which is cast to the create command.
        var document = await documents.CreateNewDocument(type, author, Guid.NewGuid());
        var create = (CreateDocumentCommand)type.CreateAction.CreateBlanks(document, author).Single();
        create.Title = "Заявка на бумагу";
        create.Text = "Прошу закупить бумагу А4, 10 пачек.";
        // The author's unit chief approves inside the unit and the chief accountant receives the
        // memo; the search test below finds the document through both of them.
        create.InnerChiefApprover = new DocumentApprover { Appointment = Employee("kuznetsova").MainAppointment };
        create.Receivers = [new DocumentApprover { Appointment = Employee("petrova").MainAppointment, Order = 1 }];
        await documents.ExecuteCommand(create);
        // Reads the document back after the command so the caller gets its saved state.
        return await documents.GetDocument(document.Id);
    }

    [Fact]
    public async Task Indexed_document_is_found_by_its_tokens_for_its_holders_only()
    {
        var type = new DocumentType { Name = "Служебная записка" };
        var document = await IndexDocument(type);
        var search = Get<DocumentSearchService>();
        var tokens = Get<ITokenFactory>();
        // A type token and the text tokens of a word are combined, so the document has to match
        // both.
        var query = new List<Token> { tokens.Create(Definitions.DocumentType, type.Id) };
        query.AddRange(tokens.CreateTextTokens("бумаги"));

        async Task<List<Guid>> Find(Guid appointmentId) =>
            (await search.Search(new SearchOptions(Personal(appointmentId).GetHolders(), query, Definitions.Number, SortDirection.Descending, TokenSortField.Id)))
            .Select(x => x.Id).ToList();

        Assert.Equal([document.Id], await Find(SmirnovAppointment));
        Assert.Equal([document.Id], await Find(PetrovaAppointment));
        // The author and the approver hold the document; the secretary has no part in it and finds
        // nothing.
        Assert.Empty(await Find(VolkovaAppointment));
        // Negating the document's own type excludes it even though the text token matches.
        Assert.Equal(0, await search.Count(Personal(PetrovaAppointment).GetHolders(), [tokens.CreateTextTokens("бумаги")[0], tokens.Create(Definitions.DocumentType, type.Id, isNegative: true)], default));
    }

    [Fact]
    public async Task Section_tabs_count_the_document_by_the_status_of_each_holder()
    {
        await IndexDocument(new DocumentType { Name = "Служебная записка" });
        var search = Get<DocumentSearchService>();

        Task<int> Count(Guid appointmentId, Guid sectionId, string tabName)
        {
            var profile = Personal(appointmentId);
            // The tab is taken from the default sections built for this profile and counted with
            // its tokens for the same holders.
            var tab = Get<ISectionFactory>().CreateDefault(profile).Single(x => x.Id == sectionId).Tabs.Single(x => x.Name == tabName);
            return search.Count(profile.GetHolders(), tab.Tokens, default);
        }

        // Only the approver whose slot is started sees the document on signing; the author sees it
        // among sent documents and the approver does not; the approver also sees it under all
        // documents.
        Assert.Equal(1, await Count(PetrovaAppointment, WellKnownSection.OnSign.Id, "На подписи"));
        Assert.Equal(0, await Count(SmirnovAppointment, WellKnownSection.OnSign.Id, "На подписи"));
        Assert.Equal(1, await Count(SmirnovAppointment, Guid.Parse("9AEDE6D7-C3C1-46DD-89D7-A96BEBD47CE1"), "Отправленные"));
        Assert.Equal(0, await Count(PetrovaAppointment, Guid.Parse("9AEDE6D7-C3C1-46DD-89D7-A96BEBD47CE1"), "Отправленные"));
        Assert.Equal(1, await Count(PetrovaAppointment, WellKnownSection.All.Id, "Все документы"));
        // Suggestions for the user-status definition over the approver's documents give one token,
        // whose id is the on-sign status value.
        var suggested = await Get<ISearchEngine>().GetSuggestedTokens(Personal(PetrovaAppointment).GetHolders(), [], [Definitions.DocumentUserStatus], 10);
        Assert.Equal([(long)DocumentUserStatus.OnSign], suggested.Single().Tokens.Select(x => x.Id));
    }

    [Fact]
    public async Task Tokens_job_run_by_the_job_server_takes_a_document_no_longer_stored_out_of_the_index()
    {
        var document = await IndexDocument(new DocumentType { Name = "Служебная записка" });
        var holders = Personal(PetrovaAppointment).GetHolders();
        var search = Get<DocumentSearchService>();

        // Queues a tokens-changed job for a document that was never stored; once scheduled, the
        // job server takes the document out of the index.
        PendingJobs.AddDocumentTokensChangedJob(document);
        await Get<IJobService>().SchedulePendingJobs();

        // Polls every 100 ms for up to 30 seconds because the job runs on the server; the final
        // assertion fails if the deadline passes with the document still counted.
        var deadline = DateTime.UtcNow.AddSeconds(30);
        while (await search.Count(holders, [], default) > 0 && DateTime.UtcNow < deadline)
        {
            await Task.Delay(100);
        }

        Assert.Equal(0, await search.Count(holders, [], default));
    }

    [Fact]
    public async Task Found_documents_carry_their_type_author_and_discussion_message_count()
    {
        var document = await SavedDemand();
        // The discussion messages are sent as the signed-in user.
        _host.SignIn("smirnov");
        await Get<IDiscussionApiService>().Send(new SendDiscussionMessageApiDTO { DocumentId = document.Id, Text = "Бумага нужна к пятнице" });
        await Get<IDiscussionApiService>().Send(new SendDiscussionMessageApiDTO { DocumentId = document.Id, Text = "Уточните формат" });

        // Repeats the search until something is found, since the saved document reaches the index
        // only after saving.
        var found = await ServicesHost.Indexed(() => Get<IDocumentSearchApiService>().Search(new DocumentSearchOptionsApiDTO(), default), x => x.Count > 0);

        var item = Assert.Single(found);
        // The two messages sent give a message count of two on the found item.
        Assert.Equal((DemandTypeFactory.DocumentTypeId, "Служебная записка", Employee("smirnov").Id, 2),
            (item.TypeId, item.TypeName, item.AuthorId, item.DiscussionMessagesCount));
    }

    [Fact]
    public async Task Documents_are_found_by_their_approver_their_receivers_unit_and_their_authors_unit()
    {
        await SavedDemand();
        _host.SignIn("smirnov");
        var search = Get<IDocumentSearchApiService>();
        // Waits until the saved document is counted before searching tokens.
        await ServicesHost.Indexed(() => search.Count(new DocumentCountOptionsApiDTO(), default), x => x > 0);

        // Each definition is searched by a name prefix, and the single token returned, used as a
        // query, has to count the one document: the unit chief as approver, the chief accountant's
        // unit as receiving unit and the author's unit.
        foreach (var (definition, term, text) in new[] { ("ApproverEmployee", "Кузн", "Кузнецова Елена Викторовна"), ("ReceiverOrgUnit", "Бухг", "Бухгалтерия"), ("AuthorOrgUnit", "Юрид", "Юридический отдел") })
        {
            var token = Assert.Single(await search.SearchTokens(new TokenSearchOptionsApiDTO { Term = term, Definitions = [definition] }, default));
            Assert.Equal(text, token.Text);
            Assert.Equal(1, await search.Count(new DocumentCountOptionsApiDTO { Tokens = [token] }, default));
        }
    }

    [Fact]
    public async Task An_announcement_is_found_by_the_units_it_is_sent_to_its_implementor_its_access_granter_and_its_fields()
    {
        // Built in memory with a receiving unit, a classification number and custom fields;
        // together with the implementor and the access grant below, each gives a token that the
        // loop looks up.
        var document = new MulticastAnnouncement
        {
            Type = new DocumentType { Name = "Объявление" }, AuthorProfile = Personal(SmirnovAppointment), SecurityClassificationNumber = "ДСП-17",
            ReceiversOrgUnits = [Employee("petrova").MainAppointment.OrgUnit],
            CustomFields = { [DocumentField.ReferenceNumber] = "ИСХ-204", [DocumentField.PurchasingId] = "ЗК-0815", [DocumentField.Contractor] = new Contractor(Guid.NewGuid()) { ShortName = "ООО «Лютик»" } }
        };
        document.AddImplementationSlotIgnoringPurpose(new DocumentImplementor { Appointment = Employee("sidorov").MainAppointment });
        // The grant records who gave the access, which is what the access-granter definition
        // finds.
        document.AccessList.Add(new DocumentAccessPermission { Granter = Employee("kuznetsova"), ReceiverEmployee = Employee("volkova") });
        await Get<ISearchEngine>().Update(new DocumentDetails(document));
        _host.SignIn("smirnov");
        var search = Get<IDocumentSearchApiService>();

        foreach (var (definition, term, text) in new[] { ("ReceiverOrgUnit", "Бухг", "Бухгалтерия"), ("ImplementorEmployee", "Сидор", "Сидоров Алексей Петрович"),
                     ("AccessGranterEmployee", "Кузн", "Кузнецова Елена Викторовна"), ("SecurityClassificationNumber", "ДСП", "ДСП-17"), ("ReferenceNumber", "ИСХ", "ИСХ-204"),
                     ("PurchasingId", "ЗК", "ЗК-0815"), ("Contractor", "ООО", "ООО «Лютик»") })
        {
            var token = Assert.Single(await search.SearchTokens(new TokenSearchOptionsApiDTO { Term = term, Definitions = [definition] }, default));
            Assert.Equal(text, token.Text);
            Assert.Equal(1, await search.Count(new DocumentCountOptionsApiDTO { Tokens = [token] }, default));
        }
    }

    [Fact]
    public async Task A_tag_is_offered_to_everyone_who_sees_the_document_when_the_systems_and_to_its_employee_alone_when_his()
    {
        var smirnov = Employee("smirnov");
        // A system tag and a tag held by the author alone.
        await IndexDocument(new DocumentType { Name = "Служебная записка" },
            new Tag { Text = "Срочно", HolderType = HolderType.System }, new Tag { Text = "Моё", HolderType = HolderType.Employee, HolderId = smirnov.Id });

        async Task<List<string>> Offered(string login, Guid appointmentId)
        {
            // Signs in before searching, so the signed-in user is the one whose holders are
            // passed.
            _host.SignIn(login);
            // An empty term lists tag tokens, up to ten of them.
            return (await Get<ISearchEngine>().SearchTokens("", [Definitions.Tag], [], Personal(appointmentId).GetHolders(), 10)).SelectMany(x => x.Tokens).Select(x => x.Text).Order().ToList();
        }

        // The author is offered both tags; the approver sees the document but is offered only the
        // system tag.
        Assert.Equal(["Моё", "Срочно"], await Offered("smirnov", SmirnovAppointment));
        Assert.Equal(["Срочно"], await Offered("petrova", PetrovaAppointment));
    }

    [Fact]
    public async Task Documents_are_sorted_by_the_token_the_sort_field_names()
    {
        var type = new DocumentType { Name = "Служебная записка" };
        // Each month given adds a signed approval slot dated the tenth of that month.
        async Task<Guid> Signed(params int[] months)
        {
            var document = new Document { Type = type, AuthorProfile = Personal(SmirnovAppointment) };
            foreach (var month in months)
                document.AddApprovementSlot(Get<IAppointmentService>().Get(PetrovaAppointment), "Согласующий", month).Signature = new Signature { Time = new DateTime(2026, month, 10) };
            await Get<ISearchEngine>().Update(new DocumentDetails(document));
            return document.Id;
        }

        // The first document is signed in January and March, the second only in February.
        var (twice, once) = (await Signed(1, 3), await Signed(2));
        async Task<List<Guid>> Sorted(TokenSortField field, SortDirection direction) =>
            (await Get<DocumentSearchService>().Search(new SearchOptions(Personal(SmirnovAppointment).GetHolders(), [], Definitions.ApprovementStateDate, direction, field)))
            .Select(x => x.Id).ToList();

        // Sorting on the approval-date tokens: by maximum, February comes before March; by
        // minimum, January comes first; by count descending, two signatures come before one.
        Assert.Equal([once, twice], await Sorted(TokenSortField.Max, SortDirection.Ascending));
        Assert.Equal([twice, once], await Sorted(TokenSortField.Min, SortDirection.Ascending));
        Assert.Equal([twice, once], await Sorted(TokenSortField.Count, SortDirection.Descending));
    }

    [Fact]
    public async Task Text_regeneration_gives_back_the_text_its_author_wrote()
    {
        var document = await SavedDemand();

        // Run twice: the second pass must not wrap or repeat the text that the first pass
        // produced.
        await Get<AdminViewService>().RegenerateTextAsync(document.Id);
        await Get<AdminViewService>().RegenerateTextAsync(document.Id);

        // Reads around the cache, so the text checked is the one stored after regeneration.
        Assert.Equal("Прошу закупить бумагу А4, 10 пачек.", (await Get<IDocumentService>().GetBypassCache(document.Id))!.Text);
    }

    [Fact]
    public async Task Text_regeneration_of_an_errand_gives_its_deadline_once_after_its_text()
    {
        var author = Profile.CreatePersonal(Employee("kuznetsova").MainAppointment);
        var type = Get<IDocumentTypeProvider>().GetType(ErrandTypeFactory.DocumentTypeId);
        var errand = await Get<IDocumentService>().CreateNewDocument(type, author, Guid.NewGuid());
        var create = (CreateDocumentCommand)type.CreateAction.CreateBlanks(errand, author).Single();
        (create.Title, create.Text, create.Deadline) = ("Подготовить договор", "<p>Подготовить договор поставки.</p>", new DateTime(2027, 2, 1));
        await Get<IDocumentService>().ExecuteCommand(create);

        await Get<AdminViewService>().RegenerateTextAsync(errand.Id);
        await Get<AdminViewService>().RegenerateTextAsync(errand.Id);

        Assert.Equal("<p>Подготовить договор поставки.</p><div class=\"document-fields\"><p>Срок исполнения: 01.02.2027</p></div>",
            (await Get<IDocumentService>().GetBypassCache(errand.Id))!.Text);
    }

    [Fact]
    public async Task Admin_mail_check_sends_a_test_message()
    {
        // The check writes one message, a single file in the pickup directory, and its text
        // includes the recipient.
        await Get<AdminViewService>().CheckEmailAsync("petrova@romashka.ru");

        var mail = await File.ReadAllTextAsync(Assert.Single(Directory.GetFiles(_mailDirectory)));
        Assert.Contains("petrova@romashka.ru", mail);
    }
}

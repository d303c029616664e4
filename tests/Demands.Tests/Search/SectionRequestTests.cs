/*
 * Runs the section and search queries through the user's view against documents saved through the
 * document engine. Each helper saves its documents first. Searches then retry through
 * ServicesHost.Indexed until a background job has added those documents to the search index. The
 * tests cover finding a memo in the "all documents" tab and reading its row. They also cover
 * unread message counts, narrowing a search with type and text tokens, and a saved query offered
 * in a section's filter. Another test follows a controlled task from open to implemented, and the
 * last checks that out-of-range tabs, pages and queries are refused.
 */
using Demands.Application.Public.Api;
using Demands.Application.View;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Queries.Search;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Application.View.DTO.Search;
using Demands.Core;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.DTO.Search;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.DTO.Discussion;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.OrgStructure;
using Demands.Services.Profiles;
using Demands.Services.Search;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Demands.Tests.Services;
using Microsoft.AspNetCore.Http;

namespace Demands.Tests.Search;

/// <summary>
/// The section and search requests as the user's view runs them (UserViewService.ExecuteQuery by
/// request name) through the composition root: the documents and tokens of the tabs of his
/// sections and his saved search queries. The people are those of example/orgstructure.json.
/// </summary>
[Collection("Service locator")]
public class SectionRequestTests : IDisposable
{
    /// <summary>
    /// A fixed tab id that a document search must refuse.
    /// </summary>
    private static readonly Guid HistoryTabId = Guid.Parse("34E39F88-050A-462E-899E-C12B90322401");

    private readonly ServicesHost _host = new();

    public void Dispose() => _host.Dispose();

    private Employee Employee(string login) => _host.Get<DemandsOrganizationView>().DomainLoginEmployeeMap[login];

    private User SignIn(string login) => _host.SignIn(login);

    /// <summary>
    /// Stamps the caller's profile on the query before the user's view dispatches it by its request
    /// type.
    /// </summary>
    private Task<object> Execute(QueryViewDTO query, User user)
    {
        query.ProfileId = user.ProfileId;
        return _host.Get<UserViewService>().ExecuteQuery(query, CancellationToken.None);
    }

    /// <summary>
    /// A memo of смирнов to петрова, saved through the engine (the search index takes it in by a job).
    /// </summary>
    private async Task<Document> NewDemand()
    {
        var documents = _host.Get<IDocumentService>();
        var author = Profile.CreatePersonal(Employee("smirnov").MainAppointment);
        var type = _host.Get<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId);
        var document = await documents.CreateNewDocument(type, author, Guid.NewGuid());
        var create = (CreateDocumentCommand)type.CreateAction.CreateBlanks(document, author).Single();
        create.Title = "О сверке расчётов";
        create.Text = "Прошу провести сверку расчётов с поставщиками за ноябрь.";
        create.Receivers = [new DocumentApprover { Appointment = Employee("petrova").MainAppointment, Order = 1 }];
        await documents.ExecuteCommand(create);
        return await documents.GetDocument(document.Id);
    }

    /// <summary>
    /// The documents of the "all documents" tab, asked until the index has taken the saved ones in.
    /// </summary>
    private Task<List<DocumentListItemViewDTO>> SearchAll(User user, List<TokenViewDTO>? tokens = null, int expected = 1) =>
        ServicesHost.Indexed(async () => ((List<ListItemGroupViewDTO>)await Execute(new SearchDocumentsQueryViewDTO
            { TabId = WellKnownSection.All.AllDocumentsTabId, Tokens = tokens ?? [], Count = 20 }, user)).SelectMany(x => x.Items).Cast<DocumentListItemViewDTO>().ToList(), x => x.Count >= expected);

    [Fact]
    public async Task A_saved_demand_is_found_in_the_all_documents_tab_of_its_author_and_read_as_its_row()
    {
        // The memo is saved under a personal profile built from the author's appointment, before
        // anyone signs in.
        var document = await NewDemand();
        var smirnov = SignIn("smirnov");

        var item = Assert.Single(await SearchAll(smirnov));

        Assert.Equal(document.Id, item.Id);
        Assert.Equal("О сверке расчётов", item.Title);
        // Reads the same document as a single row of that tab and checks that it matches the
        // search row, compared by icon text.
        var row = Assert.IsType<DocumentListItemViewDTO>(await Execute(new GetDocumentListItemQueryViewDTO
            { DocumentId = document.Id, TabId = WellKnownSection.All.AllDocumentsTabId }, smirnov));
        Assert.Equal(item.Icon.Text, row.Icon.Text);
    }

    [Fact]
    public async Task A_row_counts_the_discussion_messages_its_reader_has_not_read()
    {
        var document = await NewDemand();
        var smirnov = SignIn("smirnov");
        // The message is sent after the author signs in. The author's row then counts one message,
        // and the receiver's row counts it as one unread.
        await _host.Get<IDiscussionApiService>().Send(new SendDiscussionMessageApiDTO { DocumentId = document.Id, Text = "Акты сверки во вложении" });

        Assert.Contains(AdaptiveStatusViewDTO.DiscussionMessages(1), Assert.Single(await SearchAll(smirnov)).Statuses);
        Assert.Contains(AdaptiveStatusViewDTO.UnreadDiscussionMessages(1), Assert.Single(await SearchAll(SignIn("petrova"))).Statuses);
    }

    [Fact]
    public async Task Tokens_searched_by_a_term_narrow_the_tab_to_the_documents_that_carry_them()
    {
        var document = await NewDemand();
        var smirnov = SignIn("smirnov");
        // Waits until the index holds the memo, so the token searches and the final checks see it.
        await SearchAll(smirnov);

        // Searches token groups by the first four characters of the type name. This throws if the
        // type name is shorter than four characters.
        var groups = (List<TokenGroupViewDTO>)await Execute(new SearchTokensQueryViewDTO { Term = document.Type!.Name[..4], SelectedTokens = [] }, smirnov);
        var typeToken = groups.SelectMany(x => x.Tokens).First(x => x.Text == document.Type.Name);
        var textTokens = (List<TokenViewDTO>)await Execute(new GetSectionTextTokenQueryViewDTO { Term = "ноябрь", SelectedTokens = [typeToken] }, smirnov);

        // The type token and the text tokens for "ноябрь" together match only this memo.
        Assert.Equal([document.Id], (await SearchAll(smirnov, [typeToken, ..textTokens])).Select(x => x.Id));
        typeToken.IsNegative = true;
        // With the type token negated, the memo is excluded. No wait is needed because the index
        // already holds the memo.
        Assert.Empty(await SearchAll(smirnov, [typeToken], expected: 0));
    }

    [Fact]
    public async Task A_saved_query_is_read_back_by_id_and_offered_in_the_filter_of_the_section_that_suggests_it()
    {
        var petrova = SignIn("petrova");
        // The query and a section that suggests it are saved straight through the change service
        // in one change list, bypassing the commands.
        var query = new SearchQueryDataDTO
        {
            Id = Guid.NewGuid(),
            Name = "Служебные",
            CreateTime = new DateTime(2026, 3, 1),
            EmployeeId = petrova.RealEmployeeId,
            Tokens = [new TokenDataDTO { Id = 3, Definition = _host.Get<TokenDefinitionProvider>().Year.Name, Text = "2026" }]
        };
        var section = new SectionDataDTO { Id = WellKnownSection.All.Id, EmployeeId = petrova.RealEmployeeId, SuggestedSearchQueriesIds = [query.Id] };
        await _host.Get<IChangeDataService>().Save(new ChangeList
        {
            new EntityChange<SearchQueryDataDTO> { DataDTO = query, Type = ChangeType.Create },
            new EntityChange<SectionDataDTO> { DataDTO = section, Type = ChangeType.Create }
        });

        var read = Assert.IsType<SearchQueryViewDTO>(await Execute(new GetSearchQueryQueryViewDTO { SearchQueryId = query.Id }, petrova));
        Assert.Equal(("Служебные", "2026"), (read.Name, Assert.Single(read.Tokens).Text));
        var filter = Assert.IsType<TabFilterViewDTO>(await Execute(new GetSectionTabFilterQueryViewDTO
            { SectionId = WellKnownSection.All.Id, TabId = WellKnownSection.All.AllDocumentsTabId }, petrova));
        // The section suggests the query, so it appears among the suggested queries and the rest
        // is empty.
        Assert.Equal([query.Id], filter.SuggestedSearchQueries.Select(x => x.Id!.Value));
        Assert.Empty(filter.RestSearchQueries);
        var settings = Assert.IsType<SearchQuerySettingsViewDTO>(await Execute(new GetSearchQuerySettingsQueryViewDTO(), petrova));
        Assert.Equal(petrova.ProfileId, settings.GetSearchQueryQuery!.ProfileId);
        // The lowercase alias still finds the query named "Служебные", and the options carry its
        // single year token.
        var options = Assert.IsType<ListSearchOptionsViewDTO>(await Execute(new GetSearchDocumentOptionsByAliasQueryViewDTO { Alias = "служебные" }, petrova));
        Assert.Equal("2026", Assert.Single(options.Tokens).Text);
    }

    private Appointment Appointment(string login) => Employee(login).MainAppointment;

    /// <summary>
    /// Takes the first blank of the command type that the login's personal profile may run on the
    /// document. It applies the optional fill, executes the command and reads the document back.
    /// </summary>
    private async Task<Document> Execute<TCommand>(Document document, string login, Action<TCommand>? fill = null) where TCommand : IDocumentCommand
    {
        var documents = _host.Get<IDocumentService>();
        var command = documents.GetCommandsBlanksFor<TCommand>(document, Profile.CreatePersonal(Appointment(login))).First();
        fill?.Invoke(command);
        await documents.ExecuteCommand(command);
        return await documents.GetDocument(document.Id);
    }

    /// <summary>
    /// An errand of кузнецова registered with a task of смирнов under петрова's control.
    /// </summary>
    private async Task<Document> ControlledErrand()
    {
        var author = Profile.CreatePersonal(Appointment("kuznetsova"));
        var type = _host.Get<IDocumentTypeProvider>().GetType(ErrandTypeFactory.DocumentTypeId);
        var errand = await _host.Get<IDocumentService>().CreateNewDocument(type, author, Guid.NewGuid());
        var create = (CreateDocumentCommand)type.CreateAction.CreateBlanks(errand, author).Single();
        create.Title = "О договоре поставки";
        await _host.Get<IDocumentService>().ExecuteCommand(create);
        var implementor = new DocumentImplementor
        {
            Appointment = Appointment("smirnov"),
            Deadline = new DateTime(2027, 2, 1),
            Task = new ImplementationTask { Title = "Подготовить договор", Text = "Подготовить договор в срок" }
        };
        implementor.Controllers.Add(Appointment("petrova"));
        errand = await Execute<EditDocumentCommand>(await _host.Get<IDocumentService>().GetDocument(errand.Id), "kuznetsova", x => x.Implementors = [implementor]);
        return await Execute<RegisterDocumentCommand>(errand, "kuznetsova");
    }

    [Fact]
    public async Task The_controller_finds_the_open_task_in_the_tasks_tab_and_once_implemented_among_the_implemented_ones()
    {
        var errand = await ControlledErrand();
        var petrova = SignIn("petrova");
        var tasksTab = WellKnownSection.ImplementationControl.TasksTabId;

        // Retries until the controller's tasks tab returns at least one group.
        var groups = await ServicesHost.Indexed(async () => (List<ListItemGroupViewDTO>)await Execute(new SearchTasksQueryViewDTO { TabId = tasksTab, Count = 20 }, petrova), x => x.Count > 0);

        // Expects one group holding one task item, whose responsible person is the implementor's
        // appointment.
        var task = Assert.IsType<TaskListItemViewDTO>(Assert.Single(Assert.Single(groups).Items));
        Assert.Equal(("Подготовить договор", errand.Id, Appointment("smirnov").Id), (task.Title, task.DocumentId, task.Responsible.Id));
        var group = Assert.Single((List<ListItemGroupViewDTO>)await Execute(new GetTaskListItemGroupsQueryViewDTO { DocumentId = errand.Id, TabId = tasksTab }, petrova));
        Assert.Equal(groups[0].Name, group.Name);

        await Execute<ImplementDocumentCommand>(errand, "smirnov", x => x.Comment = "Договор готов");

        // After implementation, the document's open task groups are retried until empty, and the
        // task then appears among the implemented ones under the same id.
        Assert.Empty(await ServicesHost.Indexed(async () => (List<ListItemGroupViewDTO>)await Execute(new GetTaskListItemGroupsQueryViewDTO { DocumentId = errand.Id, TabId = tasksTab }, petrova), x => x.Count == 0));
        var implemented = (List<TaskListItemViewDTO>)await Execute(new GetImplementedTaskListItemsQueryViewDTO { DocumentId = errand.Id, TabId = tasksTab }, petrova);
        Assert.Equal([task.Id], implemented.Select(x => x.Id));
    }

    [Fact]
    public async Task Tabs_out_of_the_users_sections_or_of_other_content_bad_pages_and_others_queries_are_refused()
    {
        var petrova = SignIn("petrova");

        // Refused in order: an unknown tab, the fixed tab above, a task search on a documents tab,
        // a negative skip, a task search with Count left at its default, a tab outside the
        // requested section, and an unknown query id.
        await Assert.ThrowsAsync<ValidationException>(() => Execute(new SearchDocumentsQueryViewDTO { TabId = Guid.NewGuid(), Count = 20 }, petrova));
        await Assert.ThrowsAsync<ValidationException>(() => Execute(new SearchDocumentsQueryViewDTO { TabId = HistoryTabId, Count = 20 }, petrova));
        await Assert.ThrowsAsync<ValidationException>(() => Execute(new SearchTasksQueryViewDTO { TabId = WellKnownSection.All.AllDocumentsTabId, Count = 20 }, petrova));
        await Assert.ThrowsAsync<ValidationException>(() => Execute(new SearchDocumentsQueryViewDTO { TabId = WellKnownSection.All.AllDocumentsTabId, Skip = -1, Count = 20 }, petrova));
        await Assert.ThrowsAsync<ValidationException>(() => Execute(new SearchTasksQueryViewDTO { TabId = WellKnownSection.ImplementationControl.TasksTabId }, petrova));
        await Assert.ThrowsAsync<ValidationException>(() => Execute(new GetSectionTabFilterQueryViewDTO { SectionId = WellKnownSection.OnSign.Id, TabId = WellKnownSection.All.AllDocumentsTabId }, petrova));
        await Assert.ThrowsAsync<ValidationException>(() => Execute(new GetSearchQueryQueryViewDTO { SearchQueryId = Guid.NewGuid() }, petrova));
    }
}

/*
 * Checks the search sections carried by the signed-in user's view: their tabs, the primary counter
 * of the history section, and the counters and listings that follow commands run on documents.
 * Each read and each command runs in an operation of its own through the ViewFlow helpers, with
 * the acting login signed in, so a tab only changes through what the commands stored. Tab first
 * runs the host's jobs, then queries the tab and reads its counter from the view, so the listing
 * and the counter are checked at the same moment. Tasks and Only narrow those results to
 * control-task rows or to a single document.
 */
using Demands.Application.View;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Core.Model;
using Demands.Services.Search;
using Demands.Services;
using Demands.Services.OrgStructure;
using Demands.Services.Profiles;
using Demands.Services.Types.Factories;
using Demands.Tests.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Application;

/// <summary>
/// The user's view carries the search sections of each of his profiles, read through the section
/// cache, which keeps them as data and their counters up to date as documents change.
/// </summary>
[Collection("Service locator")]
public class UserSectionsTests : ViewFlow
{
    [Fact]
    public async Task The_user_view_holds_the_sections_of_the_profile_with_their_tabs_and_counter_tabs()
    {
        // Signing in picks the aggregated profile the view is read for; its id selects that
        // profile's entry among all the user has.
        var aggregatedProfile = _host.SignIn("petrova").AggregatedProfile;

        var view = await _host.Get<UserViewService>().Get(CancellationToken.None);

        var sections = view.AggregatedProfiles.Single(x => x.Id == aggregatedProfile.Id).Sections;
        // Single fails the test both when the history section is absent and when it appears twice.
        var history = sections.Single(x => x.Id == WellKnownSection.ProfileHistory.Id);
        Assert.Contains(history.Tabs, x => x.Id == WellKnownSection.ProfileHistory.UnreadHistoryTabId);
        // Assert.Equal on collections demands exactly one primary counter tab, the unread one, so
        // any extra counter tab fails here.
        Assert.Equal([WellKnownSection.ProfileHistory.UnreadHistoryTabId], history.PrimaryCounterTabsIds);
        // Every section must carry a tab; InWork relies on this when it reads Tabs[0] of its
        // section.
        Assert.All(sections, x => Assert.NotEmpty(x.Tabs));
    }

    /// <summary>
    /// The counter of the user's «В работе» tab, as his view shows it.
    /// </summary>
    private Task<int?> InWork(string login) => Operation(login, async (scope, user) =>
        (await scope.GetRequiredService<UserViewService>().Get(CancellationToken.None)).AggregatedProfiles.Single(x => x.Id == user.AggregatedProfile.Id)
        .Sections.Single(x => x.Id == WellKnownSection.InWork.Id).Tabs[0].Counter);

    [Fact]
    public async Task An_implementor_taken_off_an_errand_leaves_the_count_of_his_tab_in_work()
    {
        // With no document yet the counter is null, not zero: an empty tab shows no counter at
        // all.
        Assert.Null(await InWork("smirnov"));
        // One id and type serve both drafts below, so the second edit changes the same errand
        // instead of creating another.
        var (id, type) = (Guid.NewGuid(), ErrandTypeFactory.DocumentTypeId);
        // Builds the full edit each time; only the implementor of the single task differs between
        // the two calls.
        EditDocumentCommandViewDTO Errand(Guid implementor) => new()
        {
            DocumentId = id, DocumentTypeId = type, DocumentType = new() { Id = type }, Title = "Подготовить договор",
            ImplementationTasks = [new() { Title = "Договор", Text = "Подготовить договор поставки", Deadline = new DateTime(2027, 2, 1), Implementors = [new() { Appointment = A(implementor) }] }]
        };
        await Run("kuznetsova", Errand(Smirnov));
        // The offered registration carries an edit command; filling it with the same draft
        // registers the errand unchanged, with the errand's type passed along.
        await Offered<RegisterDocumentCommandViewDTO>("kuznetsova", id, x => x.EditCommand = Errand(Smirnov), type);
        Assert.Equal(1, await InWork("smirnov"));

        // Only the task list is replaced, with the same task given to another implementor.
        await Offered<EditDocumentCommandViewDTO>("kuznetsova", id, x => x.ImplementationTasks = Errand(Ivanov).ImplementationTasks, type);

        // The counter goes back to null rather than to zero, so removing the implementor takes the
        // document out of his count entirely.
        Assert.Null(await InWork("smirnov"));
    }

    /// <summary>
    /// Ids of tabs that have no WellKnownSection constant here; Tab finds each with Single among
    /// the tabs of all the profile's sections, so each id must belong to exactly one tab there.
    /// </summary>
    private static readonly Guid OnSignTab = new("7141CF13-543E-4364-8251-2B1DEBC24B82");
    private static readonly Guid SignDelegatedTab = new("9D9EBE57-CA47-493D-BCBF-6E889C717213");
    private static readonly Guid InWorkTab = new("E17A3111-680A-4B75-9DCD-BE3A7687E236");
    private static readonly Guid WorkDelegatedTab = new("937E2BB6-D717-4C39-A6AC-019BD55A65C8");

    /// <summary>
    /// The items of the user's tab once the index has taken the steps before in, and the tab's counter
    /// as his view shows it.
    /// </summary>
    private async Task<(List<IListItemViewDTO> Items, int? Counter)> Tab(string login, Guid tabId, QueryViewDTO? search = null)
    {
        // The jobs must run first: the tab lists what the jobs have indexed, so without this the
        // query would miss the command just run.
        await ServicesHost.JobsRun();
        return await Operation(login, async (scope, user) =>
        {
            var users = scope.GetRequiredService<UserViewService>();
            // A document query is the default; callers pass their own for task tabs. Count caps
            // the page at twenty, more than any test here lists.
            search ??= new SearchDocumentsQueryViewDTO { TabId = tabId, Count = 20 };
            // Set after the default so a passed query gets the profile too; callers never need the
            // profile id.
            search.ProfileId = user.ProfileId;
            // The cast assumes the query returns its groups as a list; any other result throws
            // InvalidCastException and fails the test.
            var groups = (List<ListItemGroupViewDTO>)await users.ExecuteQuery(search, CancellationToken.None);
            // The counter is taken from the view, not from the query, so a test checks both the
            // listing and the number the user sees; every section is searched because the tab id
            // alone decides.
            var tab = (await users.Get(CancellationToken.None)).AggregatedProfiles.Single(x => x.Id == user.AggregatedProfile.Id).Sections.SelectMany(x => x.Tabs).Single(x => x.Id == tabId);
            return (groups.SelectMany(x => x.Items).ToList(), tab.Counter);
        });
    }

    /// <summary>
    /// The one document a tab lists.
    /// </summary>
    private static Guid Only(List<IListItemViewDTO> items) => ((DocumentListItemViewDTO)Assert.Single(items)).Id;

    [Fact]
    public async Task A_signing_delegated_is_listed_among_the_granters_delegated_and_on_the_delegates_sign()
    {
        var id = await Sent();
        // Before delegation the granter's delegated tab lists nothing and the delegate's on-sign
        // tab has no counter; the tuple lets one assertion check both.
        Assert.Equal((0, null), ((await Tab("kuznetsova", SignDelegatedTab)).Items.Count, (await Tab("smirnov", OnSignTab)).Counter));

        await Offered<DelegateSignDocumentCommandViewDTO>("kuznetsova", id, x => x.Signer = A(Smirnov));

        var (delegated, onSign) = (await Tab("kuznetsova", SignDelegatedTab), await Tab("smirnov", OnSignTab));
        // The same document is listed once and counted once in both tabs.
        Assert.Equal((id, 1, id, 1), (Only(delegated.Items), delegated.Counter, Only(onSign.Items), onSign.Counter));
    }

    [Fact]
    public async Task A_responsibility_is_listed_among_the_granters_delegated_and_once_taken_in_the_delegates_work()
    {
        // Sent with that one receiver, so the delegation below is made by him.
        var id = await Sent(Ivanov);
        await Offered<AcceptDocumentCommandViewDTO>("kuznetsova", id);
        await Offered<AcceptDocumentCommandViewDTO>("ivanov", id);
        // Nothing is delegated yet, so the counter is null.
        Assert.Null((await Tab("ivanov", WorkDelegatedTab)).Counter);

        await Offered<SetResponsiblesDocumentCommandViewDTO>("ivanov", id, x => x.Responsibles.Add(new() { Appointment = A(Kuznetsova), Deadline = new DateTime(2027, 1, 15) }));
        var delegated = await Tab("ivanov", WorkDelegatedTab);
        Assert.Equal((id, 1), (Only(delegated.Items), delegated.Counter));
        // Given but not yet taken, the responsibility is not in the delegate's in-work tab.
        Assert.Empty((await Tab("kuznetsova", InWorkTab)).Items);

        await Offered<TakeInWorkResponsibilityDocumentCommandViewDTO>("kuznetsova", id);
        var inWork = await Tab("kuznetsova", InWorkTab);
        // Taking it in work puts the document in her in-work tab, counted once.
        Assert.Equal((id, 1), (Only(inWork.Items), inWork.Counter));
    }

    /// <summary>
    /// Tasks sends a task query for the open tab and an implemented-tasks query for any other id,
    /// so an unrelated tab id would be queried as finished tasks.
    /// </summary>
    private static readonly (Guid Open, Guid Finished) ControlTabs =
        (WellKnownSection.ImplementationControl.TasksTabId, WellKnownSection.ImplementationControl.ImplementedTasksTabId);

    /// <summary>
    /// The task rows of one of the user's control tabs.
    /// </summary>
    private async Task<List<TaskListItemViewDTO>> Tasks(string login, Guid tabId) =>
        (await Tab(login, tabId, tabId == ControlTabs.Open
            ? new SearchTasksQueryViewDTO { TabId = tabId, Count = 20 }
            : new SearchImplementedTasksQueryViewDTO { TabId = tabId, Count = 20 })).Items.Cast<TaskListItemViewDTO>().ToList();

    [Fact]
    public async Task The_controller_finds_her_task_among_the_open_and_once_implemented_among_the_finished_ones()
    {
        var id = await Sent();
        await Offered<AcceptDocumentCommandViewDTO>("kuznetsova", id);
        await Offered<AcceptDocumentCommandViewDTO>("petrova", id);
        // Each task has its own controller, so each controller should see only her own task.
        await Offered<AddImplementationDocumentCommandViewDTO>("smirnov", id, x => x.ImplementationTasks =
        [
            new() { Title = "Пересчёт", Text = "Пересчитать остатки", Deadline = new DateTime(2027, 1, 20), Controllers = [A(Kuznetsova)], Implementors = [new() { Appointment = A(Sidorov) }] },
            new() { Title = "Ведомость", Text = "Составить ведомость", Deadline = new DateTime(2027, 1, 25), Controllers = [A(Ivanov)], Implementors = [new() { Appointment = A(Smirnov) }] }
        ]);
        await Offered<ImplementDocumentCommandViewDTO>("petrova", id);
        // The chief lists only the task she controls, not the one under the other controller.
        Assert.Equal(["Пересчёт"], (await Tasks("kuznetsova", ControlTabs.Open)).Select(x => x.Title));

        await Offered<ImplementDocumentCommandViewDTO>("sidorov", id);

        // Implemented, the task moves from the open tab to the finished one.
        Assert.Equal(["Пересчёт"], (await Tasks("kuznetsova", ControlTabs.Finished)).Select(x => x.Title));
        Assert.Empty(await Tasks("kuznetsova", ControlTabs.Open));
    }

    [Fact]
    public async Task A_responsibility_given_with_a_deadline_and_taken_in_work_is_a_task_of_the_granters_control()
    {
        var id = await Sent(Ivanov);
        await Offered<AcceptDocumentCommandViewDTO>("kuznetsova", id);
        await Offered<AcceptDocumentCommandViewDTO>("ivanov", id);
        // The deadline on the responsibility is what gives the granter a task to control.
        await Offered<SetResponsiblesDocumentCommandViewDTO>("ivanov", id, x => x.Responsibles.Add(new() { Appointment = A(Kuznetsova), Deadline = new DateTime(2027, 1, 15) }));

        await Offered<TakeInWorkResponsibilityDocumentCommandViewDTO>("kuznetsova", id);

        // The granter's single open control task names the delegate as its responsible.
        Assert.Equal(Kuznetsova, Assert.Single(await Tasks("ivanov", ControlTabs.Open)).Responsible!.Id);
    }
}

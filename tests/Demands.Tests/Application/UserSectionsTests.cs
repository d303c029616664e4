using Demands.Application.View;
using Demands.Application.View.DTO.Command.Documents;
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
        var aggregatedProfile = _host.SignIn("petrova").AggregatedProfile;

        var view = await _host.Get<UserViewService>().Get(CancellationToken.None);

        var sections = view.AggregatedProfiles.Single(x => x.Id == aggregatedProfile.Id).Sections;
        var history = sections.Single(x => x.Id == WellKnownSection.ProfileHistory.Id);
        Assert.Contains(history.Tabs, x => x.Id == WellKnownSection.ProfileHistory.UnreadHistoryTabId);
        Assert.Equal([WellKnownSection.ProfileHistory.UnreadHistoryTabId], history.PrimaryCounterTabsIds);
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
        Assert.Null(await InWork("smirnov"));
        var (id, type) = (Guid.NewGuid(), ErrandTypeFactory.DocumentTypeId);
        EditDocumentCommandViewDTO Errand(Guid implementor) => new()
        {
            DocumentId = id, DocumentTypeId = type, DocumentType = new() { Id = type }, Title = "Подготовить договор",
            ImplementationTasks = [new() { Title = "Договор", Text = "Подготовить договор поставки", Deadline = new DateTime(2027, 2, 1), Implementors = [new() { Appointment = A(implementor) }] }]
        };
        await Run("kuznetsova", Errand(Smirnov));
        await Offered<RegisterDocumentCommandViewDTO>("kuznetsova", id, x => x.EditCommand = Errand(Smirnov), type);
        Assert.Equal(1, await InWork("smirnov"));

        await Offered<EditDocumentCommandViewDTO>("kuznetsova", id, x => x.ImplementationTasks = Errand(Ivanov).ImplementationTasks, type);

        Assert.Null(await InWork("smirnov"));
    }
}

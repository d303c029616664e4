using Demands.Application.View;
using Demands.Core.Model;
using Demands.Services.Search;
using Demands.Services;
using Demands.Services.OrgStructure;
using Demands.Services.Profiles;
using Demands.Tests.Services;
using Microsoft.AspNetCore.Http;

namespace Demands.Tests.Application;

/// <summary>
/// The user's view carries the search sections of each of his profiles, read through the section
/// cache, which keeps them as data.
/// </summary>
[Collection("Service locator")]
public class UserSectionsTests : IDisposable
{
    private readonly ServicesHost _host = new();

    public void Dispose() => _host.Dispose();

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
}

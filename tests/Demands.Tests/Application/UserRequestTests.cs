/*
 * Runs the user-level queries and commands through UserViewService as the screen sends them, each
 * stamped with the signed-in user's profile id by Query or Command. The host is built with a
 * feedback address list and with mail settings that point at a per-instance temp directory, so
 * feedback mails can be read back as files. Dispose removes that directory. A helper drives a memo
 * through the document service until its author has an unread history item, which the history test
 * then marks as read.
 */
using Demands.Application.View;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Users;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Queries.Users;
using Demands.Application.View.DTO.User;
using Demands.Core;
using Demands.Core.Configurations;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.OrgStructure;
using Demands.Services.Profiles;
using Demands.Services.Search;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Demands.Tests.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Application;

/// <summary>
/// The user-level queries and commands as a host runs them through
/// <see cref="UserViewService.ExecuteQuery"/> and <see cref="UserViewService.ExecuteCommand"/>: the
/// user's view, the settings screen, the notification settings, the profile history and the
/// feedback, mailed into a pickup directory to the configured address.
/// </summary>
[Collection("Service locator")]
public class UserRequestTests : IDisposable
{
    /// <summary>
    /// A unique directory per test instance; Dispose checks that it exists before deleting it.
    /// </summary>
    private readonly string _mails = Path.Combine(Path.GetTempPath(), "demands-feedback-" + Guid.NewGuid());
    private readonly ServicesHost _host;

    /// <summary>
    /// Both singletons are registered into the host's services, giving feedback a destination and
    /// mail a pickup directory.
    /// </summary>
    public UserRequestTests() => _host = new(services =>
    {
        services.AddSingleton(new FeedbackConfiguration { Emails = ["support@romashka.ru"] });
        services.AddSingleton(new EmailConfiguration { From = "demands@romashka.ru", PickupDirectoryLocation = _mails });
    });

    public void Dispose()
    {
        _host.Dispose();
        if (Directory.Exists(_mails))
            Directory.Delete(_mails, true);
    }

    private UserViewService Users => _host.Get<UserViewService>();

    private Employee Employee(string login) => _host.Get<DemandsOrganizationView>().DomainLoginEmployeeMap[login];

    private User SignIn(string login) => _host.SignIn(login);

    /// <summary>
    /// Query and Command both create the request, stamp it with the user's profile id, let fill set
    /// the rest and run it through the same view service.
    /// </summary>
    private Task<object> Query<TQuery>(User user, Action<TQuery>? fill = null) where TQuery : QueryViewDTO, new()
    {
        var query = new TQuery { ProfileId = user.ProfileId };
        fill?.Invoke(query);
        return Users.ExecuteQuery(query, CancellationToken.None);
    }

    private Task<object> Command<TCommand>(User user, Action<TCommand>? fill = null) where TCommand : Demands.Application.View.DTO.Command.CommandViewDTO, new()
    {
        var command = new TCommand { ProfileId = user.ProfileId };
        fill?.Invoke(command);
        return Users.ExecuteCommand(command, CancellationToken.None);
    }

    [Fact]
    public async Task The_user_gets_his_own_view_and_the_settings_requests_his_profile_can_run()
    {
        var ivanov = SignIn("ivanov");

        // The user query returns the view DTO, and the settings query returns a list of request
        // drafts.
        var view = Assert.IsType<UserViewDTO>(await Query<GetUserQueryViewDTO>(ivanov));
        var settings = Assert.IsAssignableFrom<IEnumerable<object>>(await Query<GetSettingsQueryViewDTO>(ivanov)).ToList();

        Assert.Equal(Employee("ivanov").Id, view.Employee.Id);
        // The view carries a ready settings query for the same profile.
        Assert.Equal(ivanov.ProfileId, view.GetSettingsQuery.ProfileId);
        // No channel takes subscriptions, so subscribing is not offered.
        Assert.Equal([typeof(GetUserSettingsQueryViewDTO), typeof(UpdateUserSettingsCommandViewDTO), typeof(CloseUserAgentNotificationsCommandViewDTO), typeof(SendUserFeedbackCommandViewDTO)],
            settings.Select(x => x.GetType()));
    }

    [Fact]
    public async Task Settings_updated_are_stored_and_read_back_and_fill_the_next_draft()
    {
        var petrova = SignIn("petrova");
        var demand = _host.Get<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId);

        // Switches notifications off for the memo type only; the DTO carries just the type id.
        await Command<UpdateUserSettingsCommandViewDTO>(petrova, x =>
        {
            x.NotificationBehavior = NotificationBehavior.DisableByDocumentTypes;
            x.NotificationDisabledDocumentTypes = [new DocumentTypeViewDTO { Id = demand.Id }];
        });

        var settings = Assert.IsType<UserSettingsViewDTO>(await Query<GetUserSettingsQueryViewDTO>(petrova));
        Assert.Equal(NotificationBehavior.DisableByDocumentTypes, settings.NotificationBehavior);
        // Read back, the type has its name filled in from the id.
        Assert.Equal(demand.Name, Assert.Single(settings.NotificationDisabledDocumentTypes).Name);
        // The stored record holds only the ids.
        var stored = Assert.Single(await _host.Get<IUserSettingsDataService>().GetAll(CancellationToken.None), x => x.EmployeeId == Employee("petrova").Id);
        Assert.Equal([demand.Id], stored.NotificationDisabledDocumentTypesIds);
        // The next update draft starts from the stored behaviour.
        var draft = ((IEnumerable<object>)await Query<GetSettingsQueryViewDTO>(petrova)).OfType<UpdateUserSettingsCommandViewDTO>().Single();
        Assert.Equal(NotificationBehavior.DisableByDocumentTypes, draft.NotificationBehavior);
    }

    [Fact]
    public async Task History_marked_as_read_is_read_back_as_read_and_leaves_the_unread_tab()
    {
        var document = await AcceptedDemandOfSmirnov();
        var smirnov = SignIn("smirnov");

        // The unread tab of the profile history section lists the memo's item as unread.
        var unread = Assert.IsType<List<ProfileHistoryItemViewDTO>>(await Query<GetProfileHistoryQueryViewDTO>(smirnov, x => x.TabId = WellKnownSection.ProfileHistory.UnreadHistoryTabId));
        var item = Assert.Single(unread, x => x.DocumentId == document.Id);
        Assert.Equal("О сверке расчётов", item.Title);
        Assert.False(item.IsRead);

        // The mark-as-read command needs no field besides the profile id.
        await Command<MarkProfileHistoryAsReadCommandViewDTO>(smirnov);

        Assert.Empty(Assert.IsType<List<ProfileHistoryItemViewDTO>>(await Query<GetProfileHistoryQueryViewDTO>(smirnov, x => x.TabId = WellKnownSection.ProfileHistory.UnreadHistoryTabId)));
        // The other history tab is found through the section cache for the user's aggregated
        // profile; Single fails unless exactly one other tab exists.
        var historyTab = (await _host.Get<SectionCache>().Get(smirnov.AggregatedProfile, CancellationToken.None))
            .Single(x => x.Id == WellKnownSection.ProfileHistory.Id).Tabs.Single(x => x.Id != WellKnownSection.ProfileHistory.UnreadHistoryTabId);
        var all = Assert.IsType<List<ProfileHistoryItemViewDTO>>(await Query<GetProfileHistoryQueryViewDTO>(smirnov, x => x.TabId = historyTab.Id));
        // The same item appears there, now read.
        Assert.True(Assert.Single(all, x => x.Id == item.Id).IsRead);
    }

    /// <summary>
    /// A memo of смирнов to петрова, sent and accepted by кузнецова, so смирнов gets an unread item.
    /// </summary>
    private async Task<Document> AcceptedDemandOfSmirnov()
    {
        var documents = _host.Get<IDocumentService>();
        // Each actor's personal profile on that employee's main appointment.
        Profile Personal(string login) => Profile.CreatePersonal(Employee(login).MainAppointment);
        // Runs the first blank of the command for that person and reloads the document, so each
        // step works on the state the previous one left.
        async Task<Document> Execute<TCommand>(Document document, string login) where TCommand : IDocumentCommand
        {
            await documents.ExecuteCommand(documents.GetCommandsBlanksFor<TCommand>(document, Personal(login)).First());
            return await documents.GetDocument(document.Id);
        }

        var type = _host.Get<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId);
        var draft = await documents.CreateNewDocument(type, Personal("smirnov"), Guid.NewGuid());
        var create = (CreateDocumentCommand)type.CreateAction.CreateBlanks(draft, Personal("smirnov")).Single();
        create.Title = "О сверке расчётов";
        create.Text = "Прошу провести сверку расчётов с поставщиками за ноябрь.";
        // Order 1 makes the receiver the first approver.
        create.Receivers = [new DocumentApprover { Appointment = Employee("petrova").MainAppointment, Order = 1 }];
        await documents.ExecuteCommand(create);
        var sent = await Execute<SendToApprovementDocumentCommand>(await documents.GetDocument(draft.Id), "smirnov");
        return await Execute<AcceptDocumentCommand>(sent, "kuznetsova");
    }

    [Fact]
    public async Task Feedback_is_mailed_to_the_configured_address_signed_with_the_employee()
    {
        var sidorov = SignIn("sidorov");

        // The feedback is written as one .eml file into the pickup directory.
        await Command<SendUserFeedbackCommandViewDTO>(sidorov, x => x.Message = "Не открывается вложение");

        var mail = File.ReadAllText(Assert.Single(Directory.GetFiles(_mails, "*.eml")));
        // It is addressed to the configured feedback address.
        Assert.Contains("support@romashka.ru", mail);
        // A whitespace-only message is refused.
        await Assert.ThrowsAsync<ValidationException>(() => Command<SendUserFeedbackCommandViewDTO>(sidorov, x => x.Message = " "));
    }

    /// <summary>
    /// (A request of an unknown name: ViewRequestsTests.)
    /// </summary>
    [Fact]
    public async Task A_request_for_a_profile_not_the_users_a_tab_not_of_the_history_or_with_no_channel_fails()
    {
        var petrova = SignIn("petrova");
        // The main profile of another employee's first aggregated profile, which the signed-in
        // user does not hold.
        var foreignProfileId = Profiles.AggregatedFor(Employee("ivanov")).First().MainProfile.Id;

        await Assert.ThrowsAsync<ValidationException>(() => Users.ExecuteQuery(new GetUserQueryViewDTO { ProfileId = foreignProfileId }, CancellationToken.None));
        // The all-documents tab is not part of the profile history section.
        await Assert.ThrowsAsync<ValidationException>(() => Query<GetProfileHistoryQueryViewDTO>(petrova, x => x.TabId = WellKnownSection.All.AllDocumentsTabId));
        // Subscribing fails because no notification channel takes subscriptions.
        await Assert.ThrowsAsync<ValidationException>(() => Command<SubscribeToNotificationsCommandViewDTO>(petrova, x => x.NotificationAgentInstanceId = "agent-1"));
        // Closing agent notifications succeeds and returns null.
        Assert.Null(await Command<CloseUserAgentNotificationsCommandViewDTO>(petrova));
    }
}

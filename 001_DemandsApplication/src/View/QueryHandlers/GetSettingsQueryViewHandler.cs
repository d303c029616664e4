using Demands.Application.Requests;
using Demands.Application.View.CommandHandlers.Users;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.QueryHandlers.Users;
using Demands.Request;
using Demands.Services;

namespace Demands.Application.View.QueryHandlers;

/// <summary>
/// The settings screen of the profile: the drafts of the settings requests it can run (reading and
/// updating the notification settings, subscribing to and closing the agents' notifications,
/// sending feedback), each filled for the profile.
/// </summary>
public class GetSettingsQueryViewHandler(
    GetUserSettingsQueryViewHandler getUserSettings,
    UpdateUserSettingsCommandViewHandler updateUserSettings,
    SubscribeToNotificationsCommandViewHandler subscribeToNotifications,
    CloseUserAgentNotificationsCommandViewHandler closeUserAgentNotifications,
    SendUserFeedbackCommandViewHandler sendUserFeedback,
    IUserService userService) : QueryHandler<GetSettingsQueryViewDTO>
{
    protected override object Execute(GetSettingsQueryViewDTO request)
    {
        var profile = userService.User.AggregatedProfile.Profiles.Single(x => x.Id == request.ProfileId);
        return Enumerable.Empty<IRequestDTO>()
            .Concat(getUserSettings.GetDrafts(profile))
            .Concat(updateUserSettings.GetDrafts(profile))
            .Concat(subscribeToNotifications.GetDrafts(profile))
            .Concat(closeUserAgentNotifications.GetDrafts(profile))
            .Concat(sendUserFeedback.GetDrafts(profile))
            .ToList();
    }
}

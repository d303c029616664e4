using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Users;
using Demands.Application.View.DTO.User;
using Demands.Core.Model;
using Demands.Services;

namespace Demands.Application.View.QueryHandlers.Users;

/// <summary>
/// How the current user is notified: the settings of the user's real employee, or the defaults
/// (everything notified) while none are saved.
/// </summary>
public class GetUserSettingsQueryViewHandler(UserSettingsCache userSettingsCache, IUserService userService) : QueryHandler<GetUserSettingsQueryViewDTO>
{
    protected override object Execute(GetUserSettingsQueryViewDTO request)
    {
        var settings = userSettingsCache.Get(userService.User.RealEmployee) ?? new UserSettings();
        return new UserSettingsViewDTO
        {
            NotificationBehavior = settings.NotificationBehavior,
            NotificationDisabledDocumentTypes = settings.NotificationDisabledDocumentTypes.Select(x => x.ToViewDTO()).ToArray()
        };
    }
}

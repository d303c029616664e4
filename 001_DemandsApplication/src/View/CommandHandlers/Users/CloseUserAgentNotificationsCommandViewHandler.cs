using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Users;
using Demands.Services;

namespace Demands.Application.View.CommandHandlers.Users
{
    /// <summary>
    /// Closes every notification of the current user (the real employee) that the notification
    /// agents show, on each registered channel that takes subscriptions.
    /// </summary>
    public class CloseUserAgentNotificationsCommandViewHandler(IExternalNotificationServiceProvider notificationServiceProvider, IUserService userService)
        : CommandHandler<CloseUserAgentNotificationsCommandViewDTO>
    {
        public override async Task<object> ExecuteAsync(CloseUserAgentNotificationsCommandViewDTO request, CancellationToken ct)
        {
            foreach (var channel in notificationServiceProvider.GetAll().OfType<IIntegrationCenterNotificationService>())
            {
                await channel.CloseAllAsync(userService.User.RealEmployee);
            }
            return null;
        }
    }
}

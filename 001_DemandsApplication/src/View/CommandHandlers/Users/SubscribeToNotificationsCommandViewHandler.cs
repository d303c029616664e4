using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Users;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Exceptions;

namespace Demands.Application.View.CommandHandlers.Users
{
    /// <summary>
    /// Binds the current user (the real employee) to a notification agent instance on every
    /// registered channel that takes subscriptions; without such a channel there is nothing to
    /// subscribe to.
    /// </summary>
    public class SubscribeToNotificationsCommandViewHandler(IExternalNotificationServiceProvider notificationServiceProvider, IUserService userService)
        : CommandHandler<SubscribeToNotificationsCommandViewDTO>
    {
        private IEnumerable<IIntegrationCenterNotificationService> Channels =>
            notificationServiceProvider.GetAll().OfType<IIntegrationCenterNotificationService>();

        public override bool CanExecute(Profile profile) => Channels.Any();

        public override async Task<object> ExecuteAsync(SubscribeToNotificationsCommandViewDTO request, CancellationToken ct)
        {
            if (string.IsNullOrWhiteSpace(request.NotificationAgentInstanceId))
                throw new ValidationException("Не указан экземпляр агента уведомлений");

            foreach (var channel in Channels)
            {
                await channel.Subscribe(userService.User.RealEmployee, request.NotificationAgentInstanceId, ct);
            }
            return null;
        }
    }
}

/*
 * Command to subscribe a notification agent instance, identified by a string id, to notifications.
 */
using Demands.Application.View.DTO.Command;

namespace Demands.Application.View.DTO.Command.Users
{
    public class SubscribeToNotificationsCommandViewDTO : CommandViewDTO
    {
        public string NotificationAgentInstanceId { get; set; }
    }
}

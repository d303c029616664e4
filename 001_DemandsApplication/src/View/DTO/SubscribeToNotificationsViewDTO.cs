/*
 * Carries the token sent when subscribing to notifications; it has no view base type.
 */
namespace Demands.Application.View.DTO
{
    public class SubscribeToNotificationsViewDTO
    {
        public string Token { get; set; }
    }
}

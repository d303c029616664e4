/*
 * Notification provider names: IntegrationCenter and Email.
 */
namespace Demands.Core
{
    public static class WellKnownNotificationProviders
    {
        public const string IntegrationCenter = "IntegrationCenter";
        public const string Email = "Email";
    }
}

/*
 * Decides whether a document notification should also go out through external services. The
 * decision follows the receiver's settings, read from UserSettingsCache using the receiver
 * profile's real employee.
 */
using Demands.Core;
using Demands.Core.Model;
using Demands.Services.Jobs.Push;

namespace Demands.Services.Extensions
{
    public static class DocumentPushMessageExtensions
    {
        private static UserSettingsCache UserSettingsCache
        {
            get { return Service<UserSettingsCache>.GetInstance(); }
        }

        /// <summary>
        /// The title, text and urgency fields are written only when external delivery is allowed;
        /// otherwise they stay untouched. The return value reports the decision either way.
        /// </summary>
        public static bool TrySetExternalNotification(this IDocumentNotification self, string title, string text = null, bool isUrgent = false)
        {
            bool shouldNotifyViaExternal = self.ShouldNotifyViaExternalServices();

            if (shouldNotifyViaExternal)
            {
                self.NotifyViaExternalServices = true;
                self.NotificationTitle = title;
                self.NotificationText = text;
                self.NotificationIsUrgent = isUrgent;
            }

            return shouldNotifyViaExternal;
        }

        /// <summary>
        /// Missing settings or an unrecognised behaviour default to notifying. In DocumentTypes
        /// mode it notifies unless the document's type is in the user's disabled list.
        /// </summary>
        private static bool ShouldNotifyViaExternalServices(this IDocumentNotification self)
        {
            var userSettings = UserSettingsCache.Get(self.ReceiverProfile.RealEmployee);
            if (userSettings == null)
            {
                return true;
            }

            switch (userSettings.NotificationBehavior)
            {
                case NotificationBehavior.Everything:
                    {
                        return true;
                    }
                case NotificationBehavior.Nothing:
                    {
                        return false;
                    }
                case NotificationBehavior.DocumentTypes:
                    {
                        return !userSettings.NotificationDisabledDocumentTypes.Contains(self.Document.Type);
                    }
                default:
                    {
                        return true;
                    }
            }
        }
    }
}

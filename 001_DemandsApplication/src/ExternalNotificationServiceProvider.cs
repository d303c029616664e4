/*
 * Gives access to the injected notification channels, either all of them or one looked up by its
 * Name.
 */
using System.Collections.Generic;
using System.Linq;

namespace Demands.Application
{
    /// <summary>
    /// The notification channels registered as <see cref="IExternalNotificationService"/>.
    /// </summary>
    public class ExternalNotificationServiceProvider(IEnumerable<IExternalNotificationService> services) : IExternalNotificationServiceProvider
    {
        public IEnumerable<IExternalNotificationService> GetAll()
        {
            return services;
        }

        public IExternalNotificationService Get(string name)
        {
            // The first channel with an equal Name wins, so a later duplicate is never returned;
            // an unknown name throws KeyNotFoundException instead of giving null.
            return services.FirstOrDefault(x => x.Name == name)
                   ?? throw new KeyNotFoundException($"Канал уведомлений \"{name}\" не найден");
        }
    }
}

/*
 * Gives all notification channels, or the one matching a given name.
 */
using System.Collections.Generic;

namespace Demands.Application
{
    public interface IExternalNotificationServiceProvider
    {
        IEnumerable<IExternalNotificationService> GetAll();

        IExternalNotificationService Get(string name);
    }
}

/*
 * A notification channel that also subscribes an employee under an agent instance id and
 * unsubscribes them, both cancellable.
 */
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Model.Organization;

namespace Demands.Application
{
    public interface IIntegrationCenterNotificationService : IExternalNotificationService
    {
        Task Subscribe(Employee employee, string agentInstanceId, CancellationToken ct);

        Task Unsubscribe(Employee employee, CancellationToken ct);
    }
}

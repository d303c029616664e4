/*
 * A named outside notification channel that sends push messages, closes an employee's
 * notifications wholly or for one document, and sends a test message.
 */
using System;
using System.Threading.Tasks;
using Demands.Application.View.DTO.Push;
using Demands.Core.Model.Organization;

namespace Demands.Application
{
    public interface IExternalNotificationService
    {
        string Name { get; }

        Task SendAsync(PushMessageViewDTO message);

        Task CloseAllAsync(Employee employee);

        Task CloseByDocumentAsync(Employee employee, Guid documentId);

        Task SendTestMessageAsync(Employee employee);
    }
}

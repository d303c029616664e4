using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Services.Actions.Documents;

/// <summary>
///     Интерфейс команды выполнения действия, переводящего документ в состояние
///     "Ожидает ознакомления"
/// </summary>
public interface ISendToAcquaintanceDocumentAction : IDocumentAction, IDocumentActionOrTrigger
{
    /// <summary>
    /// Resolves the command arguments into the concrete list of appointments who must acquaint
    /// themselves with the document.
    /// </summary>
    List<Appointment> GetAppointmentsToAcquaint(SendToAcquaintanceDocumentCommand args);
}

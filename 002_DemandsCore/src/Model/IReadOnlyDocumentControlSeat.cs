/*
 * Read-only control seat with a date and an optional supervisor appointment.
 */
using Demands.Core.Model.Organization;

namespace Demands.Core.Model
{
    public interface IReadOnlyDocumentControlSeat : IReadOnlyEntity
    {
        DateTime Date { get; }
        Appointment? Supervisor { get; }
    }
}

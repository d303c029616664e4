/*
 * Contract for procurations: lookup by id or by number, where a number may match several. It also
 * covers creation and access updates for a set of employees, plus deactivation at a given time and
 * reactivation.
 */
using Demands.Core.Model.Organization;

namespace Demands.Services;

public interface IProcurationService
{
    Procuration Get(Guid id);
    IReadOnlyCollection<Procuration> GetByNumber(string number);
    Task Create(Procuration procuration, IEnumerable<Employee> accessReceivers);
    Task UpdateAccess(Procuration procuration, IEnumerable<Employee> accessReceivers);
    Task Deactivate(Procuration procuration, DateTime deactivationTime);
    Task Activate(Procuration procuration);
}

using Demands.Core.Model.Organization;
using Demands.Services.Exceptions;

namespace Demands.Services.OrgStructure;

/// <summary>
/// Procurations of the organization view.
/// </summary>
public class ProcurationService(DemandsOrganizationView orgView) : IProcurationService
{
	public Procuration Get(Guid id) =>
		orgView.ProcurationById.GetValueOrDefault(id) ?? throw new NotFoundException($"Доверенность {id} не найдена");

	public IReadOnlyCollection<Procuration> GetByNumber(string number) =>
		orgView.ProcurationsByNumber.GetValueOrDefault(number) ?? [];

	/// <summary>
	/// Adds the procuration to the view, to its granter, proxy and granter organization.
	/// </summary>
	public Task Create(Procuration procuration, IEnumerable<Employee> accessReceivers) =>
		orgView.SafeUpdate(() =>
		{
			procuration.ManualAccessList = accessReceivers.ToList();
			orgView.ProcurationById[procuration.Id] = procuration;
			if (procuration.Number != null)
			{
				orgView.ProcurationsByNumber.AddOrUpdate(procuration.Number, _ => [procuration], (_, x) => x.Append(procuration).ToArray());
			}

			procuration.Granter?.GranterProcurations.Add(procuration);
			procuration.Proxy?.ProxyProcurations.Add(procuration);
			procuration.GranterOrganization?.Procurations.Add(procuration);
		});

	public Task UpdateAccess(Procuration procuration, IEnumerable<Employee> accessReceivers) =>
		orgView.SafeUpdate(() => Get(procuration.Id).ManualAccessList = accessReceivers.ToList());

	public Task Deactivate(Procuration procuration, DateTime deactivationTime) =>
		orgView.SafeUpdate(() => Get(procuration.Id).DeactivationTime = deactivationTime);

	public Task Activate(Procuration procuration) =>
		orgView.SafeUpdate(() => Get(procuration.Id).DeactivationTime = null);
}

/*
 * License state: an initialization flag, per-employee validity, expiry, and an asynchronous
 * refresh.
 */
using Demands.Core.Model.Organization;

namespace Demands.Services.Licensing;

public interface ILicenseStatus
{
    bool IsInitialized { get; }
    bool IsValid(Employee employee);
    bool IsExpired();
    Task RefreshAsync(CancellationToken ct);
}

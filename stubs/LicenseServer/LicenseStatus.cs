// Stand-in for the licence server: there is no licence to be had here, so the licence is always
// expired and no employee is within it. No setting, date or class lets a check pass.
using Demands.Core.Model.Organization;

namespace Demands.Services.Licensing;

public sealed class LicenseStatus : ILicenseStatus
{
    public bool IsInitialized { get; private set; }

    public bool IsValid(Employee employee) => false;

    public bool IsExpired() => true;

    /// <summary>
    /// The answer of the licence server, which always refuses.
    /// </summary>
    public Task RefreshAsync(CancellationToken ct)
    {
        IsInitialized = true;
        return Task.CompletedTask;
    }
}

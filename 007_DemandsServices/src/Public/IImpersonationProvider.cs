/*
 * Decides from a user's role names whether impersonation is allowed.
 */
namespace Demands.Services.Public;

public interface IImpersonationProvider
{
    bool CanImpersonate(IEnumerable<string> userRoles);
}

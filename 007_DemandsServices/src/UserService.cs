namespace Demands.Services;

using System.Security.Claims;
using System.Security.Principal;
using Demands.Core;
using Demands.Core.Model;
using Microsoft.AspNetCore.Http;

/// <summary>
/// The current user of one operation (request): registered per scope, filled by the host through
/// <see cref="InitializeUserContext"/> when the request begins.
/// </summary>
public class UserService : IUserService
{
    /// <summary>
    /// Claim that marks a session opened by impersonation.
    /// </summary>
    public const string ImpersonatedClaimType = "Demands.Impersonated";

    private HttpContext? _context;
    private ClaimsPrincipal? _principal;

    /// <summary>
    /// The request's principal once bound; the one built by InitializeUserContext otherwise.
    /// </summary>
    public IPrincipal? Principal => _context?.User ?? _principal;

    public WindowsIdentity? WindowsIdentity => Principal?.Identity as WindowsIdentity;

    public User? User { get; private set; }

    /// <summary>
    /// Read from the business transaction context of the operation; null before it is initialized.
    /// </summary>
    public WellKnownApplication? ClientApplication
    {
        get
        {
            try
            {
                return BussinessTransactionContext.ClientApplication;
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }
    }

    public ICollection<string> Roles { get; private set; } = new List<string>();

    public bool IsImpersonated { get; private set; }

    public ClaimsPrincipal InitializeUserContext(User user, HttpContext context, IReadOnlyCollection<string> userRoles, bool isImpersonated)
    {
        var employee = user.RealEmployee;
        var claims = new List<Claim>
        {
            new(ClaimTypes.NameIdentifier, employee.Id.ToString()),
            new(ClaimTypes.Name, employee.DomainLogin ?? employee.Email ?? employee.Id.ToString())
        };
        if (employee.Email != null)
        {
            claims.Add(new Claim(ClaimTypes.Email, employee.Email));
        }

        claims.AddRange(userRoles.Distinct().Select(x => new Claim(ClaimTypes.Role, x)));
        if (isImpersonated)
        {
            claims.Add(new Claim(ImpersonatedClaimType, bool.TrueString));
        }

        var principal = new ClaimsPrincipal(new ClaimsIdentity(claims, "Demands", ClaimTypes.Name, ClaimTypes.Role));
        context.User = principal;

        _context = context;
        _principal = principal;
        User = user;
        Roles = userRoles.Distinct().ToList();
        IsImpersonated = isImpersonated;
        return principal;
    }
}

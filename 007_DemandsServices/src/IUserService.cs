namespace Demands.Services;

using System.Security.Principal;
using System.Security.Claims;
using Core.Model;
using Microsoft.AspNetCore.Http;
using Demands.Core.Model;
using System.Collections.Generic;

/// <summary>
/// Сервис доступа к информации по текущему пользователю.
/// </summary>
public interface IUserService
{
    /// <summary>
    /// SSO-принципал.
    /// </summary>
    IPrincipal? Principal { get; }

    /// <summary>
    /// Nullable because a session need not come from Windows authentication.
    /// </summary>
    WindowsIdentity? WindowsIdentity { get; }

    /// <summary>
    /// Личность пользователя
    /// </summary>
    User? User { get; }

    /// <summary>
    /// Клиентское приложение
    /// </summary>
    WellKnownApplication? ClientApplication { get; }

    /// <summary>
    /// Список ролей.
    /// </summary>
    ICollection<string> Roles { get; }

    /// <summary>
    /// Сессия была создана имперсонированием? 
    /// </summary>
    bool IsImpersonated { get; }

    /// <summary>
    /// Builds the claims principal for the request from the user, roles and impersonation flag, and
    /// binds the user context to this HttpContext. Call it once per request before reading the
    /// other properties.
    /// </summary>
    ClaimsPrincipal InitializeUserContext(User user, HttpContext context, IReadOnlyCollection<string> userRoles, bool isImpersonated);
}

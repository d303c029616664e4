/*
 * Gives derived services the current User, fetched through IUserService on each access.
 */
using Demands.Core;
using Demands.Core.Model;

namespace Demands.Services;

public abstract class BaseService
{
    protected User User => UserService.User;

    protected IUserService UserService => Service<IUserService>.GetInstance();
}

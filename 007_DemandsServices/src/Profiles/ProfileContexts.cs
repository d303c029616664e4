using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Profiles;

/// <summary>
/// Статический API, который использует <see cref="IProfileContextService"/> и избавляет от необходимости вручную создавать экземпляры классов.
/// </summary>
public static class ProfileContexts
{
    /// <summary>
    /// Resolves the profile context service on each call, so it must be registered before this
    /// runs.
    /// </summary>
    public static IProfileContext For(Profile profile)
    {
        return Service<IProfileContextService>.GetInstance().GetProfileContext(profile);
    }

    public static IProfileContext For(User user)
    {
        // Goes through the user's Profile, so a user without one reaches the service with null.
        return Service<IProfileContextService>.GetInstance().GetProfileContext(user.Profile);
    }
}

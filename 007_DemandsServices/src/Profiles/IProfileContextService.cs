/*
 * Builds the permission context for a given profile.
 */
using Demands.Core.Model.Profiles;

namespace Demands.Services.Profiles;

public interface IProfileContextService
{
    IProfileContext GetProfileContext(Profile profile);
}

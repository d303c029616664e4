/*
 * A read-only collection of ids with a direct membership test.
 */
namespace Demands.Services.Profiles;

public interface IPermissionsScope : IReadOnlyCollection<Guid>
{
    bool Contains(Guid id);
}

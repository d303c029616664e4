/*
 * Base read-only contract: an entity exposes only its Guid id.
 */
namespace Demands.Core.Model
{
    public interface IReadOnlyEntity
    {
        Guid Id { get; }
    }
}

/*
 * Read-only document reference whose number may be null.
 */
namespace Demands.Core.Model
{
    public interface IReadOnlyDocumentInfo : IReadOnlyEntity
    {
        DocumentNumber? Number { get; }
    }
}

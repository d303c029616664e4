/*
 * Custom field values keyed by name, which may be null, alongside a document type.
 */
using Demands.Core.Model.DocumentTypes;

namespace Demands.Core.Model
{
    public interface IHaveCustomFields
    {
        Dictionary<string, object?> CustomFields { get; }
        DocumentType Type { get; }
    }
}

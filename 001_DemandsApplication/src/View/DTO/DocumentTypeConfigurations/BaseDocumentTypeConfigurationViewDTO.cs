/*
 * Common fields of a document type configuration view.
 */
using Demands.Core.Model.DocumentTypes;

namespace Demands.Application.View.DTO.DocumentTypeConfigurations;

public abstract class BaseDocumentTypeConfigurationViewDTO : ViewDTO
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string ShortName { get; set; }
    public DiscussionMessageReceiverScope DiscussionMessageReceiverScope { get; set; }
    /// <summary>
    /// Virtual so the generic subclass can report its custom configuration type; here it is a plain
    /// stored value.
    /// </summary>
    public virtual Type Type { get; set; }
}

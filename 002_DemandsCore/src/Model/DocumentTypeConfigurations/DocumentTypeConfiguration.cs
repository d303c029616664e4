using Demands.Core.Model.DocumentTypes;

namespace Demands.Core.Model.DocumentTypeConfigurations;

/// <summary>
/// Document type setting.
/// </summary>
public class DocumentTypeConfiguration : Entity
{
	/// <summary>
	/// Name.
	/// </summary>
	public string? Name { get; set; }

	/// <summary>
	/// Short name (used for integration).
	/// </summary>
	public string? ShortName { get; set; }

	/// <summary>
	/// Comment receiver scope.
	/// </summary>
	public DiscussionMessageReceiverScope DiscussionMessageReceiverScope { get; set; }
}

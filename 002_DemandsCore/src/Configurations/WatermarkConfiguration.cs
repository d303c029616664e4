using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations;

/// <summary>
/// Watermark configuration
/// </summary>
public class WatermarkConfiguration : ICustomConfiguration
{
	/// <summary>
	/// Text which will be inserted if no other text applies
	/// </summary>
	public string TextForAllDocuments { get; set; } = string.Empty;
}

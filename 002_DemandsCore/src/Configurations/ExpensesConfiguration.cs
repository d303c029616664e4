using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations;

/// <summary>
/// Expenses service settings. ApiHost has no default and UseFakes is false unless set.
/// </summary>
public class ExpensesConfiguration : ICustomConfiguration
{
	/// <summary>
	/// Ссылка на Expenses Api
	/// </summary>
	public string ApiHost { get; set; }

	/// <summary>
	/// Использовать заглушку
	/// </summary>
	public bool UseFakes { get; set; }
}

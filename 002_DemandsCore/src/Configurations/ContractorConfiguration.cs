using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations
{
	/// <summary>
	/// Contractors service settings. The string values have no defaults and stay null unless set.
	/// </summary>
	public class ContractorConfiguration : ICustomConfiguration
	{
		/// <summary>
		/// Ссылка на Contractors Api
		/// </summary>
		public string ApiHost { get; set; }

		/// <summary>
		/// Использовать заглушку
		/// </summary>
		public bool UseFakes { get; set; }

		/// <summary>
		/// Путь к заглушечному Json-файлу контрагентов
		/// </summary>
		public string FakeContractorsJSONFilePath { get; set; }
	}
}

namespace Demands.Core.Data.DTO.Contractors
{
	/// <summary>
	/// Представляет DTO контактных данных организации-контрагента или его представителя.
	/// </summary>
	public class ContractorContactDataDTO : EntityDataDTO
	{
		/// <summary>
		/// Тип контакта.
		/// </summary>
		public string Type { get; set; }

		/// <summary>
		/// Значение контакта.
		/// </summary>
		public string Value { get; set; }
	}
}

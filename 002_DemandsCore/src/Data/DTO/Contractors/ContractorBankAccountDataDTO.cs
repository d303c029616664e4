namespace Demands.Core.Data.DTO.Contractors
{
	/// <summary>
	/// Представляет DTO банковского счета контрагента.
	/// </summary>
	public sealed class ContractorBankAccountDataDTO : DataDTO
	{
		/// <summary>
		/// Информация о банке.
		/// </summary>
		public ContractorBankDataDTO Bank { get; set; }

		/// <summary>
		/// Номер счета.
		/// </summary>
		public string AccountNumber { get; set; }
	}
}

namespace Demands.Core.Data.DTO.Contractors
{
	/// <summary>
	/// Представляет DTO банковских реквизитов контрагента.
	/// </summary>
	public sealed class ContractorBankDataDTO : DataDTO
	{
		/// <summary>
		/// Наименование банка контрагента.
		/// </summary>
		public string BankName { get; set; }

		/// <summary>
		/// Банковский идентификационный код контрагента.
		/// </summary>
		public string BankIdentifierCode { get; set; }

		/// <summary>
		/// Корреспондентский счет банка контрагента.
		/// </summary>
		public string CorrespondentAccountNumber { get; set; }
	}
}

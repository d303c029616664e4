using System;
using System.Collections.Generic;

using Demands.Core.Data.DTO.Contractors;


namespace Demands.Core.Data.DTO.Contractors
{
	/// <summary>
	/// Представляет DTO контрагента.
	/// </summary>
	public class ContractorDataDTO : EntityDataDTO
	{
		/// <summary>
		/// Идентификатор модели.
		/// </summary>
		public Guid? ModelId { get; set; }

		/// <summary>
		/// Наименование.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Сокращенное наименование.
		/// </summary>
		public string ShortName { get; set; }

		/// <summary>
		/// ИНН.
		/// </summary>
		public string TaxpayerIdentificationNumber { get; set; }

		/// <summary>
		/// КПП.
		/// </summary>
		public string TaxRegistrationReasonCode { get; set; }

		/// <summary>
		/// ОГРН.
		/// </summary>
		public string PrimaryStateRegistrationNumber { get; set; }

		/// <summary>
		/// Адрес.
		/// </summary>
		public ContractorAddressDataDTO Address { get; set; }

		/// <summary>
		/// Контакты.
		/// </summary>
		public List<ContractorContactDataDTO> Contacts { get; set; } = new List<ContractorContactDataDTO>();

		/// <summary>
		/// Представители.
		/// </summary>
		public List<ContractorRepresentativeDataDTO> Representatives { get; set; } = new List<ContractorRepresentativeDataDTO>();

		/// <summary>
		/// Банковские счета.
		/// </summary>
		public List<ContractorBankAccountDataDTO> BankAccounts { get; set; } = new List<ContractorBankAccountDataDTO>();
	}
}

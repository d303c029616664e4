namespace Demands.Core.Data.DTO.Contractors
{
	/// <summary>
	/// Представляет DTO адреса контрагента.
	/// </summary>
	public class ContractorAddressDataDTO : EntityDataDTO
	{
		/// <summary>
		/// Страна.
		/// </summary>
		public string Country { get; set; }

		/// <summary>
		/// Область.
		/// </summary>
		public string Region { get; set; }

		/// <summary>
		/// Населенный пункт.
		/// </summary>
		public string Locality { get; set; }

		/// <summary>
		/// Улица.
		/// </summary>
		public string Street { get; set; }

		/// <summary>
		/// Номер дома.
		/// </summary>
		public string House { get; set; }

		/// <summary>
		/// Почтовый индекс.
		/// </summary>
		public string ZipCode { get; set; }
	}
}

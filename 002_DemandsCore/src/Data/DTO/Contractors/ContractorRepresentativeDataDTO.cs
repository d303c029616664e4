using System.Collections.Generic;

namespace Demands.Core.Data.DTO.Contractors
{
	/// <summary>
	/// Представляет DTO представителя контрагента.
	/// </summary>
	public class ContractorRepresentativeDataDTO : EntityDataDTO 
	{
		/// <summary>
		/// Имя.
		/// </summary>
		public string FirstName { get; set; }

		/// <summary>
		/// Фамилия.
		/// </summary>
		public string LastName { get; set; }

		/// <summary>
		/// Отчество.
		/// </summary>
		public string MiddleName { get; set; }

		/// <summary>
		/// Должность.
		/// </summary>
		public string Post { get; set; }

		/// <summary>
		/// Пол. Мужской - 1, женский - 2, не указан - 0.
		/// </summary>
		public int Gender { get; set; }

		/// <summary>
		/// Контакты представителя контрагента.
		/// </summary>
		public List<ContractorContactDataDTO> Contacts { get; set; }
	}
}

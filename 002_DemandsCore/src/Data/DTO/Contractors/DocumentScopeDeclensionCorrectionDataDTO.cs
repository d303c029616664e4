namespace Demands.Core.Data.DTO.Contractors
{
	/// <summary>
	/// Описывает DTO поправки склонения для контрагента, используемого в качестве отправителя/получателя в области документа.
	/// </summary>
	public class DocumentScopeDeclensionCorrectionDataDTO : DataDTO
	{
		/// <summary>
		/// Тип текста.
		/// </summary>
		public Model.TextType TextType { get; set; }

		/// <summary>
		/// Формат адреса в именительном падеже.
		/// </summary>
		public string Nominative { get; set; }

		/// <summary>
		/// Формат адреса в родительном падеже.
		/// </summary>
		public string Genitive { get; set; }

		/// <summary>
		/// Формат адреса в дательном падеже.
		/// </summary>
		public string Dative { get; set; }

		/// <summary>
		/// Формат адреса в винительном падеже.
		/// </summary>
		public string Accusative { get; set; }

		/// <summary>
		/// Формат адреса в творительном падеже.
		/// </summary>
		public string Instrumental { get; set; }

		/// <summary>
		/// Формат адреса в предложном падеже.
		/// </summary>
		public string Prepositional { get; set; }
	}
}

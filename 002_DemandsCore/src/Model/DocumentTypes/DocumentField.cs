namespace Demands.Core.Model.DocumentTypes
{
	/// <summary>
	/// Field keys stored with documents; changing a string breaks lookup of values already saved
	/// under the old key.
	/// </summary>
	public class DocumentField
	{
		/// <summary>
		/// Получатели объявления (орг.единицы)
		/// </summary>
		public const string MulticastAnnouncementReceiversOrgUnits = "multicastAnnouncementReceivers";

		/// <summary>
		/// Получатели объявления (должности)
		/// </summary>
		public const string MulticastAnnouncementReceiversAppointments = "multicastAnnouncementReceiversAppointments";

		/// <summary>
		/// Включена метка "Важное объявление"
		/// </summary>
		public const string MulticastAnnouncementImportant = "multicastAnnouncementImportant";

		/// <summary>
		/// Признак необходимости отправки объявления всем сотрудникам
		/// </summary>
		public const string SendToAll = "sendToAll";

		/// <summary>
		/// Поручение имеет коллективных исполнителей
		/// </summary>
		public const string TaskResponsibles = "taskResponsibles";

		/// <summary>
		/// Поручение автоисполняется (не требует команды "Исполнить")
		/// </summary>
		public const string TaskAutoImplement = "taskAutoImplement";

		/// <summary>
		/// Ссылка на документ закупки
		/// </summary>
		public const string PurchasingId = "purchasingId";

		/// <summary>
		/// Ссылка на объект Контрагент (для использования в выборке в плагинах)
		/// </summary>
		[System.Obsolete("Используйте Contractor")]
		public const string ContractorId = "contractorId";

		/// <summary>
		/// Replaces ContractorId; both keys exist, so existing data may use either.
		/// </summary>
		public const string Contractor = "contractor";

		/// <summary>
		/// Ссылка на документ "Входящая корреспонденция"
		/// </summary>
		public const string ReferenceNumber = "referenceNumber";

		/// <summary>
		/// Дата регистрации документа, на который дается ссылка
		/// </summary>
		public const string ReferenceDate = "referenceDate";

		/// <summary>
		/// Дата издания документа (для приказов и распоряжений)
		/// </summary>
		public const string OrderDate = "orderDate";

		/// <summary>
		/// Текст ссылки на предыдущий документ
		/// </summary>
		public const string ReferenceDocumentText = "referenceDocumentText";

		/// <summary>
		/// Описание вложений для Исходящих, включенному письму, протоколу, доверенности и акту
		/// </summary>
		public const string AttachmentDescriptions = "attachmentDescriptions";

		/// <summary>
		/// Требуется запрос номера
		/// </summary>
		public const string CanGenerateNumber = "canGenerateNumber";
	}
}

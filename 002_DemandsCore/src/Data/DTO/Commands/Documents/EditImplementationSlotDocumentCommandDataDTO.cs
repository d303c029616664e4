using System;
using System.Collections.Generic;

using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;


namespace Demands.Core.Data.DTO.Commands.Documents
{
	/// <summary>
	/// Описывает DTO команды изменения слота исполнения.
	/// </summary>
	public class EditImplementationSlotDocumentCommandDataDTO : DocumentCommandDataDTO<EditImplementationSlotDocumentCommand>
	{
		/// <summary>
		/// Слот исполнения.
		/// </summary>
		public ImplementationSlotDataDTO Slot { get; set; }

		/// <summary>
		/// Исполнитель.
		/// </summary>
		public Guid? ImplementorAppointmentId { get; set; }

		/// <summary>
		/// Текст.
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// Заголовок.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// Требуемый срок исполнения.
		/// </summary>
		public DateTime? Deadline { get; set; }

		/// <summary>
		/// Вложения.
		/// </summary>
		public List<AttachmentDataDTO> Attachments { get; set; }

		/// <summary>
		/// Информация о слоте до обработки команды.
		/// </summary>
		public ImplementationSlotDataDTO BeforeEditSlot { get; set; }

		/// <summary>
		/// Инициализирует новый экземпляр.
		/// </summary>
		public EditImplementationSlotDocumentCommandDataDTO() => Attachments = new List<AttachmentDataDTO>();
	}
}

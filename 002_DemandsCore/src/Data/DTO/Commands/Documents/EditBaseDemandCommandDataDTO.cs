using System;
using System.Collections.Generic;

using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;


namespace Demands.Core.Data.DTO.Commands.Documents
{
    /// <summary>
    /// Shared base for the create and edit command DTOs, which add nothing of their own. The type
    /// parameter is limited to EditBaseDocumentCommand, so only those command kinds can use these
    /// fields.
    /// </summary>
    public abstract class EditBaseDemandCommandDataDTO<TCommand> : DocumentCommandDataDTO<TCommand> where TCommand : EditBaseDocumentCommand
	{
		/// <summary>
		/// Заголовок.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// Текст.
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// Требуемый срок исполнения.
		/// </summary>
		public DateTime? Deadline { get; set; }

		/// <summary>
		/// Идентификатор вида документа.
		/// </summary>
		public Guid DocumentTypeId { get; set; }

		/// <summary>
		/// Вложения.
		/// </summary>
		public List<AttachmentDataDTO> Attachments { get; set; }

		/// <summary>
		/// Согласующие - начальники внутренние.
		/// </summary>
		public DocumentApproverDataDTO InnerChiefApprover { get; set; }

		/// <summary>
		/// Согласующие - исполнители внутренние.
		/// </summary>
		public List<DocumentApproverDataDTO> InnerEmployeeApprovers { get; set; }

		/// <summary>
		/// Согласующие - внешние.
		/// </summary>
		public List<DocumentApproverDataDTO> OuterApprovers { get; set; }

		/// <summary>
		/// Согласующие - утверждающий.
		/// </summary>
		public DocumentApproverDataDTO Ratifier { get; set; }

		/// <summary>
		/// Получатели.
		/// </summary>
		public List<DocumentApproverDataDTO> Receivers { get; set; }

		/// <summary>
		/// Исполнители.
		/// </summary>
		public List<DocumentImplementorDataDTO> Implementors { get; set; } = new List<DocumentImplementorDataDTO>();

		/// <summary>
		/// Идентификаторы исполнителей.
		/// </summary>
		public List<Guid> ImplementorsIds { get; set; }

		/// <summary>
		/// Распределение ознакомления.
		/// </summary>
		public AcquaintanceDistributionDataDTO AcquaintanceDistribution { get; set; } = new AcquaintanceDistributionDataDTO();

		/// <summary>
		/// Задачи распределения работы по исполнению.
		/// </summary>
		public List<ImplementationTaskDataDTO> ImplementationTasks { get; set; } = new List<ImplementationTaskDataDTO>();

		/// <summary>
		/// Дополнительные свойства.
		/// </summary>
		public Dictionary<string, string> CustomFields { get; set; }

		/// <summary>
		/// Информация о документе-обращении к организации.
		/// </summary>
		public DocumentInfoDataDTO Request { get; set; }

		/// <summary>
		/// Доступность для ознакомления.
		/// </summary>
		public DocumentAccessBehavior AccessBehavior { get; set; }

		/// <summary>
		/// Информация о классификации.
		/// </summary>
		public SecurityClassification SecurityClassification { get; set; }

		/// <summary>
		/// Инициализирует новый экземпляр.
		/// </summary>
		protected EditBaseDemandCommandDataDTO()
		{
			// Only collections without an initializer on their property are created here;
			// Implementors, AcquaintanceDistribution and ImplementationTasks get theirs at
			// declaration, which runs before this body. InnerChiefApprover, Ratifier and Request
			// stay null unless set, so an absent approver is null while absent lists are empty.
			Attachments = new List<AttachmentDataDTO>();
			CustomFields = new Dictionary<string, string>();
			ImplementorsIds = new List<Guid>();
			InnerEmployeeApprovers = new List<DocumentApproverDataDTO>();
			OuterApprovers = new List<DocumentApproverDataDTO>();
			Receivers = new List<DocumentApproverDataDTO>();
		}
	}
}

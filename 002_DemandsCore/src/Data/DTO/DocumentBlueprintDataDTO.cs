/*
 * Describes a document draft for the client: title, text, optional deadline, type, attachments,
 * approvers (inner chief, inner employees, outer approvers and ratifier), receivers, implementors,
 * acquaintance distribution and custom string fields. It also links a request document and carries
 * access and security settings. Every collection starts empty.
 */
using Demands.Core.Model;

namespace Demands.Core.Data.DTO
{
	/// <summary>
	/// Представляет проект документа на клиенте.
	/// </summary>
	public class DocumentBlueprintDataDTO : EntityDataDTO
	{
		public string Title { get; set; }

		public string Text { get; set; }

		public DateTime? Deadline { get; set; }

		public List<ImplementationTaskDataDTO> ImplementationTasks { get; set; } = new List<ImplementationTaskDataDTO>();

		public Guid DocumentTypeId { get; set; }

		public List<AttachmentDataDTO> Attachments { get; set; }

		public DocumentApproverDataDTO InnerChiefApprover { get; set; }

		public List<DocumentApproverDataDTO> InnerEmployeeApprovers { get; set; }

		public List<DocumentApproverDataDTO> OuterApprovers { get; set; }

		public DocumentApproverDataDTO Ratifier { get; set; }

		public List<DocumentApproverDataDTO> Receivers { get; set; }

		public Dictionary<string, string> CustomFields { get; set; }

		public List<DocumentImplementorDataDTO> Implementors { get; set; } = new List<DocumentImplementorDataDTO>();

		public AcquaintanceDistributionDataDTO AcquaintanceDistribution { get; set; } = new AcquaintanceDistributionDataDTO();

		public DocumentInfoDataDTO Request { get; set; }

		public DocumentAccessBehavior AccessBehavior { get; set; }

		public SecurityClassification SecurityClassification { get; set; }

		/// <summary>
		/// Protected, so only derived types can construct it with new. Together with the property
		/// initializers, it leaves every collection non-null, while InnerChiefApprover, Ratifier,
		/// Request and Deadline start null.
		/// </summary>
		protected DocumentBlueprintDataDTO()
		{
			Attachments = new List<AttachmentDataDTO>();
			CustomFields = new Dictionary<string, string>();
			InnerEmployeeApprovers = new List<DocumentApproverDataDTO>();
			OuterApprovers = new List<DocumentApproverDataDTO>();
			Receivers = new List<DocumentApproverDataDTO>();
		}
	}
}

/*
 * View model for the full document edit form that every EditBaseDocumentCommand uses. It holds the
 * title, text, type, deadline, attachments, approver roles, receivers, implementation tasks,
 * acquaintance distribution, classification and custom fields. The non-generic abstract class of
 * the same name only hosts the nested DocumentApproverViewDTO, so other DTOs can name one approver
 * type without a type argument. The generic constructor fills every collection except Commands and
 * Queries.
 */
using System;
using System.Collections.Generic;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public abstract class EditBaseDocumentCommandViewDTO
    {
        protected EditBaseDocumentCommandViewDTO()
        {
        }
        
        /// <summary>
        /// One approver entry: an appointment, its purpose text and its position by Order.
        /// IsReadOnly locks the whole entry, while IsOrderReadOnly locks only its position.
        /// </summary>
        public class DocumentApproverViewDTO
        {
            public AppointmentViewDTO Appointment { get; set; }
            public string Purpose { get; set; }
            public int Order { get; set; }
            public bool IsReadOnly { get; set; }
            public bool IsOrderReadOnly { get; set; }
        }
    }
    
    public abstract class EditBaseDocumentCommandViewDTO<TCommand> : DocumentCommandViewDTO<TCommand>
        where TCommand : EditBaseDocumentCommand
    {
        /// <summary>
        /// Collections start empty, so a form with no approvers, attachments or custom fields
        /// carries empty lists instead of null.
        /// </summary>
        protected EditBaseDocumentCommandViewDTO()
        {
            Attachments = new List<AttachmentViewDTO>();
            InnerEmployeeApprovers = new List<EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO>();
            OuterApprovers = new List<EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO>();
            Receivers = new List<EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO>();
            ImplementationTasks = new List<ImplementationTaskEditViewDTO>();
            CustomFields = new Dictionary<string, object>();
            ReadOnlyApproversIds = Array.Empty<Guid>();
        }

        public string Title { get; set; }

        public string Text { get; set; }

        public DocumentTypeViewDTO DocumentType { get; set; }

        public bool HideInnerApprovement { get; set; }

        public DateTime? Deadline { get; set; }

        public List<AttachmentViewDTO> Attachments { get; set; }

        /// <summary>
        /// The inner chief approver and the ratifier are single entries, unlike the list-based
        /// roles. They have no default, so they are null when absent.
        /// </summary>
        public EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO InnerChiefApprover { get; set; }

        public List<EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO> InnerEmployeeApprovers { get; set; }

        public List<EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO> OuterApprovers { get; set; }

        public EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO Ratifier { get; set; }

        public List<EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO> Receivers { get; set; }

        public List<ImplementationTaskEditViewDTO> ImplementationTasks { get; set; }
        /// <summary>
        /// Preset to an empty distribution, like the acquaintance-distribution edit command, so it
        /// is never null after construction unless reassigned.
        /// </summary>
        public AcquaintanceDistributionViewDTO AcquaintanceDistribution { get; set; } = new AcquaintanceDistributionViewDTO();
        
        public EnumValueViewDTO SecurityClassification { get; set; }

        /// <summary>
        /// Holds the full set of choices, while SecurityClassification holds the selected one.
        /// </summary>
        public EnumValueViewDTO[] AllSecurityClassification { get; set; }
        
        public bool IsAccessRestricted { get; set; }

        public DocumentInfoViewDTO Request { get; set; }
        
        /// <summary>
        /// Untyped values keyed by string, so consumers must cast each value to the type they
        /// expect.
        /// </summary>
        public Dictionary<string, object> CustomFields { get; set; }
        
        /// <summary>
        /// The constructor sets this to an empty array, so readers see no null by default.
        /// </summary>
        [Obsolete]
        public IReadOnlyList<Guid> ReadOnlyApproversIds { get; set; }

        /// <summary>
        /// Nullable, so "not set" stays distinct from every DocumentState value.
        /// </summary>
        public DocumentState? DocumentState { get; set; }
        
        /// <summary>
        /// The constructor leaves this null, as it does Queries, so callers must check for null
        /// before iterating.
        /// </summary>
        public List<DocumentCommandViewDTO> Commands { get; set; }
        
        public List<DocumentQueryViewDTO> Queries { get; set; }
    }
}

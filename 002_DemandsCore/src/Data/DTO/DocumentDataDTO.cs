/*
 * Carries the full state of one document as a flat data object, with the Id inherited from
 * EntityDataDTO. It holds header fields, the author profile, security marks and the workflow lists
 * for approvement, acquaintance, implementation, coordination, verification and control.
 * Collection properties and AcquaintanceDistribution start as fresh empty instances, so a new
 * object has no null lists unless a caller assigns null.
 */
using Demands.Core.Data.DTO.Commands;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Data.DTO
{
    public class DocumentDataDTO : EntityDataDTO
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public string Number { get; set; }
        public Guid TypeId { get; set; }
        public List<AttachmentDataDTO> Attachments { get; set; } = new();
        public Dictionary<string, string> CustomFields { get; set; } = new();
        public DateTime? Deadline { get; set; }
        public DocumentState State { get; set; }
        /// <summary>
        /// The author profile is stored as three flat fields matching the Type, RealEmployeeId and
        /// AppointmentId of ProfileDataDTO, not as a nested object.
        /// </summary>
        public Guid AuthorProfileRealEmployeeId { get; set; }
        public ProfileType AuthorProfileType { get; set; }
        public Guid AuthorProfileAppointmentId { get; set; }
        public Dictionary<Guid, String> Versions { get; set; } = new();
        /// <summary>
        /// Both behaviors are nullable, so a document may carry no value for either.
        /// </summary>
        public DocumentAccessBehavior? AccessBehavior { get; set; }
        public DocumentAcquaintanceBehavior? AcquaintanceBehavior { get; set; }
        public SecurityClassification SecurityClassification { get; set; }
        public string SecurityClassificationNumber { get; set; }
        /// <summary>
        /// Relations, Scratches, Coordination and Verification have internal setters, so only code
        /// in this assembly can replace these lists, though outside code can still add to them.
        /// </summary>
        public List<DocumentRelationInfoDataDTO> Relations { get; internal set; } = new();
        /// <summary>
        /// Request has no initializer, unlike the lists around it, so it is null until assigned.
        /// </summary>
        public DocumentInfoDataDTO Request { get; set; }
        public List<DocumentCorrectionDataDTO> Corrections { get; set; } = new();
        public List<DocumentDiffSnapshotDataDTO> DiffSnapshots { get; set; } = new();
        public List<CommandDraftDataDTO> CommandDrafts { get; set; } = new();
        public List<DocumentHistoryItemDataDTO> History { get; set; } = new();
        public List<ScratchListDataDTO> Scratches { get; internal set; } = new();
        public List<ApprovementSlotDataDTO> Approvement { get; set; } = new();
        public List<AcquaintanceSlotDataDTO> Acquaintance { get; set; } = new();
        public List<ImplementationSlotDataDTO> Implementation { get; set; } = new();
        public List<EmpowermentSlotDataDTO> Coordination { get; internal set; } = new();
        public List<VerificationSlotDataDTO> Verification { get; internal set; } = new();
        public List<ImplementationControlSeatDataDTO> ImplementationControl { get; set; } = new();
        public List<ImplementationTaskDataDTO> ImplementationTasks { get; set; } = new();
        public List<DocumentAccessPermissionDataDTO> AccessList { get; set; } = new();
        public List<DocumentControlSeatDataDTO> Control { get; set; } = new();
        public AcquaintanceDistributionDataDTO AcquaintanceDistribution { get; set; } = new();
    }
}

/*
 * Converts between core model entities and view DTOs through extension methods, each of which asks
 * a shared DTOConverter service instance for a converter keyed by the Normal mark, a source type
 * and a target type. Most methods only fix a type pair and pass it to the private ToDTO or FromDTO
 * helpers, which both resolve through GetConverter and cast the converter's untyped result.
 * Document commands are handled separately because their converter is chosen by runtime type, and
 * the command is given its Document after conversion. Every call needs the matching converter to
 * be registered in the DTOConverter service beforehand.
 */
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Users;
using Demands.Application.View.DTO.Contractors;
using Demands.Application.View.DTO.Discussion;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.OrgGroups;
using Demands.Application.View.DTO.Push;
using Demands.Application.View.DTO.Search;
using Demands.Application.View.DTO.Signatures;
using Demands.Application.View.DTO.User;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Contractors;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Search;
using Demands.Core.Model.Signatures;
using Demands.Services.Jobs.Push;

namespace Demands.Application.View.DTO
{
    /// <summary>
    /// Entry point for entity and DTO mapping; an extension method can't be overloaded on return
    /// type alone, so a second DTO shape for the same entity gets its own method name, such as
    /// ToNoteStickerViewDTO or ToDetailsViewDTO.
    /// </summary>
    public static class ViewDTOExtensions
    {
        /// <summary>
        /// The entity type is fully qualified because the imported
        /// Demands.Application.View.DTO.User namespace makes a bare User resolve to that namespace
        /// inside this one.
        /// </summary>
        public static UserViewDTO ToViewDTO(this Demands.Core.Model.User self) => self.ToDTO<Demands.Core.Model.User, UserViewDTO>();

        public static Contractor FromViewDTO(this ContractorViewDTO self) => self.FromDTO<Contractor, ContractorViewDTO>();

        /// <summary>
        /// A second DTO type mapping back to the same Contractor entity; it uses a separate
        /// converter registered for the ContractorDetailsViewDTO pair.
        /// </summary>
        public static Contractor FromViewDTO(this ContractorDetailsViewDTO self) => self.FromDTO<Contractor, ContractorDetailsViewDTO>();

        public static DeadlinePostponement FromViewDTO(this DeadlinePostponementViewDTO self) => self.FromDTO<DeadlinePostponement, DeadlinePostponementViewDTO>();

        public static DeadlinePostponementViewDTO ToViewDTO(this DeadlinePostponement self) => self.ToDTO<DeadlinePostponement, DeadlinePostponementViewDTO>();

        /// <summary>
        /// Maps the same Document entity as ToViewDTO below but to a different DTO, so it resolves
        /// a different converter.
        /// </summary>
        public static NoteStickerViewDTO ToNoteStickerViewDTO(this Document self) => self.ToDTO<Document, NoteStickerViewDTO>();

        public static DocumentViewDTO ToViewDTO(this Document self) => self.ToDTO<Document, DocumentViewDTO>();

        public static DocumentTypeViewDTO ToViewDTO(this DocumentType self) => self.ToDTO<DocumentType, DocumentTypeViewDTO>();

        public static DocumentType FromViewDTO(this DocumentTypeViewDTO self) => self.FromDTO<DocumentType, DocumentTypeViewDTO>();

        public static Attachment FromViewDTO(this AttachmentViewDTO self) => self.FromDTO<Attachment, AttachmentViewDTO>();

        public static AttachmentViewDTO ToViewDTO(this Attachment self) => self.ToDTO<Attachment, AttachmentViewDTO>();

        public static AppointmentViewDTO ToViewDTO(this Appointment self) => self.ToDTO<Appointment, AppointmentViewDTO>();

        public static Appointment FromViewDTO(this AppointmentViewDTO self) => self.FromDTO<Appointment, AppointmentViewDTO>();

        public static AcquaintanceDistributionViewDTO ToViewDTO(this AcquaintanceDistribution self) => self.ToDTO<AcquaintanceDistribution, AcquaintanceDistributionViewDTO>();

        public static AcquaintanceDistribution FromViewDTO(this AcquaintanceDistributionViewDTO self) => self.FromDTO<AcquaintanceDistribution, AcquaintanceDistributionViewDTO>();

        public static Employee FromViewDTO(this EmployeeViewDTO self) => self.FromDTO<Employee, EmployeeViewDTO>();

        public static EmployeeViewDTO ToViewDTO(this Employee self) => self.ToDTO<Employee, EmployeeViewDTO>();

        public static Employee FromViewDTO(this EmployeeDetailsViewDTO self) => self.FromDTO<Employee, EmployeeDetailsViewDTO>();

        public static EmployeeDetailsViewDTO ToDetailsViewDTO(this Employee self) => self.ToDTO<Employee, EmployeeDetailsViewDTO>();

        public static OrgUnitViewDTO ToViewDTO(this OrgUnit self) => self.ToDTO<OrgUnit, OrgUnitViewDTO>();

        public static ProfileViewDTO ToViewDTO(this Profile self) => self.ToDTO<Profile, ProfileViewDTO>();

        public static ApprovementSlotViewDTO ToViewDTO(this ApprovementSlot self) => self.ToDTO<ApprovementSlot, ApprovementSlotViewDTO>();

        public static AcquaintanceSlotViewDTO ToViewDTO(this AcquaintanceSlot self) => self.ToDTO<AcquaintanceSlot, AcquaintanceSlotViewDTO>();

        public static VerificationSlotViewDTO ToViewDTO(this VerificationSlot self) => self.ToDTO<VerificationSlot, VerificationSlotViewDTO>();

        public static ImplementationSlotViewDTO ToViewDTO(this ImplementationSlot self) => self.ToDTO<ImplementationSlot, ImplementationSlotViewDTO>();

        public static PreapprovementSlotViewDTO ToViewDTO(this PreapprovementSlot self) => self.ToDTO<PreapprovementSlot, PreapprovementSlotViewDTO>();

        /// <summary>
        /// Maps a preapprovement slot into the approvement slot DTO, using a converter registered
        /// for this cross pair rather than the one behind the PreapprovementSlot ToViewDTO.
        /// </summary>
        public static ApprovementSlotViewDTO ToApprovementSlotViewDTO (this PreapprovementSlot self) => self.ToDTO<PreapprovementSlot, ApprovementSlotViewDTO>();
        
        public static SignatureViewDTO ToViewDTO(this Signature self) => self.ToDTO<Signature, SignatureViewDTO>();

        public static DocumentInfoViewDTO ToViewDTO(this DocumentInfo self) => self.ToDTO<DocumentInfo, DocumentInfoViewDTO>();

        public static TokenViewDTO ToViewDTO(this Token self) => self.ToDTO<Token, TokenViewDTO>();

        public static Token FromViewDTO(this TokenViewDTO self) => self.FromDTO<Token, TokenViewDTO>();

        public static OrgTokenViewDTO ToViewDTO(this OrgToken self) => self.ToDTO<OrgToken, OrgTokenViewDTO>();

        public static OrgToken FromViewDTO(this OrgTokenViewDTO self) => self.FromDTO<OrgToken, OrgTokenViewDTO>();

        public static TokenDefinitionViewDTO ToViewDTO(this TokenDefinition self) => self.ToDTO<TokenDefinition, TokenDefinitionViewDTO>();

        public static TokenDefinition FromViewDTO(this TokenDefinitionViewDTO self) => self.FromDTO<TokenDefinition, TokenDefinitionViewDTO>();

        public static ImplementationDelegationViewDTO ToViewDTO(this ImplementationDelegation self) => self.ToDTO<ImplementationDelegation, ImplementationDelegationViewDTO>();

        public static TagViewDTO ToViewDTO(this Tag self) => self.ToDTO<Tag, TagViewDTO>();

        public static WorkSchedule FromViewDTO(this WorkScheduleViewDTO self) => self.FromDTO<WorkSchedule, WorkScheduleViewDTO>();

        public static WorkScheduleViewDTO ToViewDTO(this WorkSchedule self) => self.ToDTO<WorkSchedule, WorkScheduleViewDTO>();

        public static Profile FromViewDTO(this ProfileViewDTO self) => self.FromDTO<Profile, ProfileViewDTO>();

        public static EmpowermentSlotViewDTO ToViewDTO(this EmpowermentSlot self) => self.ToDTO<EmpowermentSlot, EmpowermentSlotViewDTO>();

        /// <summary>
        /// Slot and delegation sources both map to SignatureSlotViewDTO, each through its own
        /// converter pair.
        /// </summary>
        public static SignatureSlotViewDTO ToSignatureSlotViewDTO (this ImplementationDelegation self) => self.ToDTO<ImplementationDelegation, SignatureSlotViewDTO>();

        public static SignatureSlotViewDTO ToSignatureSlotViewDTO(this ImplementationSlot self) => self.ToDTO<ImplementationSlot, SignatureSlotViewDTO>();

        public static ImplementationTaskViewDTO ToViewDTO(this ImplementationTask self) => self.ToDTO<ImplementationTask, ImplementationTaskViewDTO>();

        /// <summary>
        /// Delegations and slots can also be shown as task DTOs, alongside the ImplementationTask
        /// mapping above.
        /// </summary>
        public static ImplementationTaskViewDTO ToTaskViewDTO(this ImplementationDelegation self) => self.ToDTO<ImplementationDelegation, ImplementationTaskViewDTO>();

        public static ImplementationTaskViewDTO ToTaskViewDTO(this ImplementationSlot self) => self.ToDTO<ImplementationSlot, ImplementationTaskViewDTO>();

        public static DocumentCommandDelegationViewDTO ToViewDTO(this DocumentCommandDelegation self) => self.ToDTO<DocumentCommandDelegation, DocumentCommandDelegationViewDTO>();

        public static OrgGroup FromViewDTO(this OrgGroupViewDTO self) => self.FromDTO<OrgGroup, OrgGroupViewDTO>();

        public static OrgGroupViewDTO ToViewDTO(this OrgGroup self) => self.ToDTO<OrgGroup, OrgGroupViewDTO>();

        public static DocumentImplementorViewDTO ToViewDTO(this DocumentImplementor self) => self.ToDTO<DocumentImplementor, DocumentImplementorViewDTO>();

        /// <summary>
        /// The edit DTO round-trips through FromViewDTO below; both directions use the same
        /// (ImplementationTask, ImplementationTaskEditViewDTO) converter.
        /// </summary>
        public static ImplementationTaskEditViewDTO ToEditViewDTO(this ImplementationTask self) => self.ToDTO<ImplementationTask, ImplementationTaskEditViewDTO>();

        public static ImplementationTask FromViewDTO(this ImplementationTaskEditViewDTO self) => self.FromDTO<ImplementationTask, ImplementationTaskEditViewDTO>();

        public static Demands.Application.View.DTO.Contractors.ContractorDetailsViewDTO ToDetailsViewDTO(this Contractor self) => self.ToDTO<Contractor, Demands.Application.View.DTO.Contractors.ContractorDetailsViewDTO>();

        public static Demands.Application.View.DTO.Contractors.ContractorViewDTO ToViewDTO(this Contractor self) => self.ToDTO<Contractor, Demands.Application.View.DTO.Contractors.ContractorViewDTO>();

        public static DiscussionMessageReceiverViewDTO ToViewDTO(this DiscussionMessageReceiver self) => self.ToDTO<DiscussionMessageReceiver, DiscussionMessageReceiverViewDTO>();

        public static FacsimileViewDTO ToViewDTO(this Facsimile self) => self.ToDTO<Facsimile, FacsimileViewDTO>();

        public static LaborProtectionCertificateViewDTO ToViewDTO(this LaborProtectionCertificate self) => self.ToDTO<LaborProtectionCertificate, LaborProtectionCertificateViewDTO>();

        /// <summary>
        /// Resolves the same converter pair as ToMessageViewDTO on the next line, so both return an
        /// equivalent message DTO.
        /// </summary>
        public static ExpiredDocumentsMessageViewDTO ToViewDTO(this ExpiredDocumentsNotificationJob self) => self.ToDTO<ExpiredDocumentsNotificationJob, ExpiredDocumentsMessageViewDTO>();

        public static ExpiredDocumentsMessageViewDTO ToMessageViewDTO(this ExpiredDocumentsNotificationJob self) => self.ToDTO<ExpiredDocumentsNotificationJob, ExpiredDocumentsMessageViewDTO>();

        public static DocumentChangedMessageViewDTO ToMessageViewDTO(this DocumentChangedNotificationJob self) => self.ToDTO<DocumentChangedNotificationJob, DocumentChangedMessageViewDTO>();

        /// <summary>
        /// A multicast announcement job is rendered with the document-changed message DTO through
        /// its own converter.
        /// </summary>
        public static DocumentChangedMessageViewDTO ToMessageViewDTO(this MulticastAnnouncementNotificationJob self) => self.ToDTO<MulticastAnnouncementNotificationJob, DocumentChangedMessageViewDTO>();

        /// <summary>
        /// Converts a command known only through its interface; the caller picks the DTO type and
        /// the command's runtime type picks the source side. For example, a concrete command class
        /// C with TCommandViewDTO D looks up the (C, D) converter.
        /// </summary>
        public static TCommandViewDTO ToViewDTO<TCommandViewDTO>(this IDocumentCommand self)
            where TCommandViewDTO : DocumentCommandViewDTO
        {
            // SingleWhenOnly is expected to yield null unless the lookup finds exactly one
            // converter.
            var converter = Service<DTOConverter>.GetInstance()
                .Get(DTOConverterMark.Normal, self.GetType(), typeof(TCommandViewDTO))
                .SingleWhenOnly();
            // The null case is turned into an exception here rather than a null result, so callers
            // always get a converted DTO or a throw.
            if (converter is null)
            {
                throw new InvalidOperationException($"{typeof(TCommandViewDTO)} has no converter or has more than one converter");
            }
            // The cast can still throw if the registered converter returns an object that is not
            // TCommandViewDTO.
            return (TCommandViewDTO)converter.ConvertToDTO(self);
        }

        /// <summary>
        /// Picks the converter from the DTO's runtime type alone, so exactly one converter may be
        /// registered for that DTO type; otherwise Single throws. The document goes to the
        /// converter and is then also set on the result.
        /// </summary>
        public static DocumentCommand FromViewDTO(this DocumentCommandViewDTO self, Document? document)
        {
            var result = (DocumentCommand)Service<DTOConverter>.GetInstance()
                .GetByDTOType(DTOConverterMark.Normal, self.GetType())
                .Single().ConvertFromDTO(self, document);
            // Assigned after conversion so the command always carries the given document, even
            // when the converter left it unset; a null document is assigned as null.
            result.Document = document;
            return result;
        }

        /// <summary>
        /// Narrows the lookup by both the command type and the DTO's runtime type, so a DTO type
        /// that several command types convert from can still be resolved.
        /// </summary>
        public static TCommand FromViewDTO<TCommand>(this DocumentCommandViewDTO self, Document? document)
            where TCommand : DocumentCommand
        {
            var result = (TCommand)Service<DTOConverter>.GetInstance()
                .Get(DTOConverterMark.Normal, typeof(TCommand), self.GetType())
                .Single().ConvertFromDTO(self, document);
            // Same post-conversion assignment as the non-generic overload, so both overloads leave
            // Document set identically.
            result.Document = document;
            return result;
        }

        /// <summary>
        /// The document defaults to null, which every entity conversion in this class relies on,
        /// since none of them passes one.
        /// </summary>
        private static TEntity FromDTO<TEntity, TViewDTO>(this TViewDTO dto, Document? document = null)
            where TViewDTO : ViewDTO => (TEntity)GetConverter<TEntity, TViewDTO>().ConvertFromDTO(dto, document);

        /// <summary>
        /// The cast assumes the converter returns exactly TViewDTO or a subtype; the converter
        /// receives the entity as an untyped object.
        /// </summary>
        private static TViewDTO ToDTO<TEntity, TViewDTO>(this TEntity entity)
            where TViewDTO : ViewDTO => (TViewDTO)GetConverter<TEntity, TViewDTO>().ConvertToDTO(entity);

        /// <summary>
        /// Lookup uses the static generic types, not runtime types, so a subclass entity still uses
        /// its declared base pair. Single requires exactly one registered match and throws when
        /// there are none or several.
        /// </summary>
        private static IDTOConverter GetConverter<TEntity, TViewDTO>()
            where TViewDTO : ViewDTO
        {
            return Service<DTOConverter>.GetInstance().Get(DTOConverterMark.Normal, typeof(TEntity), typeof(TViewDTO)).Single();
        }
    }
}

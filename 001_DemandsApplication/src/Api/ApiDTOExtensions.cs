/*
 * Translates between core domain objects and API DTOs by handing every conversion to a converter
 * registered in the DTOConverter service under the Api mark. Most extension methods are thin typed
 * wrappers over ToDTO or FromDTO. Those two resolve exactly one converter through GetConverter,
 * using the compile-time entity and DTO types, and cast its untyped result. Document commands
 * instead resolve converters by the runtime type of the object passed in, and a command read from
 * a DTO is bound to the given document afterwards. Two methods copy field by field between the
 * create and edit demand command DTOs without any converter.
 */
using System.Linq;
using Demands.Core.Model.Search;
using Demands.DTO;
using Demands.DTO.Command;
using Demands.DTO.Discussion;
using Demands.DTO.Employee;
using Demands.DTO.DocumentDetails;
using Demands.DTO.Search;
using Demands.DTO.Signatures;
using Demands.Core;
using ContractorModel = Demands.Core.Model.Contractors.Contractor;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Attachment = Demands.Core.Model.Attachment;
using DiscussionMessage = Demands.Core.Model.Discussion.DiscussionMessage;
using DiscussionMessageReceiver = Demands.Core.Model.Discussion.DiscussionMessageReceiver;

namespace Demands.Application.Api
{
    /// <summary>
    /// Holds no state of its own. Every call goes through
    /// Service&lt;DTOConverter&gt;.GetInstance(), so the needed converters must already be
    /// registered there before any method here is used.
    /// </summary>
    public static class ApiDTOExtensions
    {
        /// <summary>
        /// Shares the Document source type with ToApiDTO and ToDetailsApiDTO. Only the target DTO
        /// type tells GetConverter which of the converters for Document to pick.
        /// </summary>
        public static NoteStickerApiDTO ToNoteStickerApiDTO(this Document self)
        {
            return ToDTO<Document, NoteStickerApiDTO>(self);
        }

        public static DocumentApiDTO ToApiDTO(this Document self)
        {
            return ToDTO<Document, DocumentApiDTO>(self);
        }

        public static DocumentDetailsApiDTO ToDetailsApiDTO(this Document self)
        {
            return ToDTO<Document, DocumentDetailsApiDTO>(self);
        }

        public static DocumentTypeApiDTO ToApiDTO(this DocumentType self)
        {
            return ToDTO<DocumentType, DocumentTypeApiDTO>(self);
        }

        public static DocumentListItemApiDTO ToApiDTO(this DocumentListItem self)
        {
            return ToDTO<DocumentListItem, DocumentListItemApiDTO>(self);
        }

        public static DocumentHistoryItemApiDTO ToApiDTO(this DocumentHistoryItem self)
        {
            return ToDTO<DocumentHistoryItem, DocumentHistoryItemApiDTO>(self);
        }

        public static AttachmentApiDTO ToApiDTO(this Attachment self)
        {
            return ToDTO<Attachment, AttachmentApiDTO>(self);
        }

        public static DocumentRelationInfoApiDTO ToApiDTO(this DocumentRelationInfo self)
        {
            return ToDTO<DocumentRelationInfo, DocumentRelationInfoApiDTO>(self);
        }

        public static AppointmentApiDTO ToApiDTO(this Appointment self)
        {
            return ToDTO<Appointment, AppointmentApiDTO>(self);
        }

        public static EmployeeApiDTO ToApiDTO(this Employee self)
        {
            return ToDTO<Employee, EmployeeApiDTO>(self);
        }

        public static OrgUnitApiDTO ToApiDTO(this OrgUnit self)
        {
            return ToDTO<OrgUnit, OrgUnitApiDTO>(self);
        }

        public static ProfileApiDTO ToApiDTO(this Profile self)
        {
            return ToDTO<Profile, ProfileApiDTO>(self);
        }

        public static ApprovementSlotApiDTO ToApiDTO(this ApprovementSlot self)
        {
            return ToDTO<ApprovementSlot, ApprovementSlotApiDTO>(self);
        }

        public static AcquaintanceSlotApiDTO ToApiDTO(this AcquaintanceSlot self)
        {
            return ToDTO<AcquaintanceSlot, AcquaintanceSlotApiDTO>(self);
        }

        public static ImplementationSlotApiDTO ToApiDTO(this ImplementationSlot self)
        {
            return ToDTO<ImplementationSlot, ImplementationSlotApiDTO>(self);
        }

        public static ImplementationTaskApiDTO ToApiDTO(this ImplementationTask self)
        {
            return ToDTO<ImplementationTask, ImplementationTaskApiDTO>(self);
        }

        public static DocumentInfoApiDTO ToApiDTO(this DocumentInfo self)
        {
            return ToDTO<DocumentInfo, DocumentInfoApiDTO>(self);
        }

        /// <summary>
        /// Token is converted in both directions. This direction goes through FromDTO with no
        /// document, so its converter receives null for the document argument.
        /// </summary>
        public static Token FromApiDTO(this TokenApiDTO self)
        {
            return FromDTO<Token, TokenApiDTO>(self);
        }

        public static TokenApiDTO ToApiDTO(this Token self)
        {
            return ToDTO<Token, TokenApiDTO>(self);
        }

        public static ContractorModel FromApiDTO(this ContractorApiDTO self)
        {
            return FromDTO<ContractorModel, ContractorApiDTO>(self);
        }

        public static ContractorApiDTO ToApiDTO(this ContractorModel self)
        {
            return ToDTO<ContractorModel, ContractorApiDTO>(self);
        }

        public static Core.Model.ImplementationDelegationRule FromApiDTO(this ImplementationDelegationRuleApiDTO self)
        {
            return FromDTO<Core.Model.ImplementationDelegationRule, ImplementationDelegationRuleApiDTO>(self);
        }

        public static ImplementationDelegationRuleApiDTO ToApiDTO(this Core.Model.ImplementationDelegationRule self)
        {
            return ToDTO<Core.Model.ImplementationDelegationRule, ImplementationDelegationRuleApiDTO>(self);
        }

        public static ImplementationDelegationApiDTO ToApiDTO(this ImplementationDelegation self)
        {
            return ToDTO<ImplementationDelegation, ImplementationDelegationApiDTO>(self);
        }

        public static TokenDefinitionApiDTO ToApiDTO(this TokenDefinition self)
        {
            return ToDTO<TokenDefinition, TokenDefinitionApiDTO>(self);
        }

        public static DiscussionMessageApiDTO ToApiDTO(this DiscussionMessage self)
        {
            return ToDTO<DiscussionMessage, DiscussionMessageApiDTO>(self);
        }

        public static DiscussionMessage FromApiDTO(this DiscussionMessageApiDTO self)
        {
            return FromDTO<DiscussionMessage, DiscussionMessageApiDTO>(self);
        }

        public static Attachment FromApiDTO(this AttachmentApiDTO self)
        {
            return FromDTO<Attachment, AttachmentApiDTO>(self);
        }

        public static DiscussionMessageReceiver FromApiDTO(this DiscussionMessageReceiverApiDTO self)
        {
            return FromDTO<DiscussionMessageReceiver, DiscussionMessageReceiverApiDTO>(self);
        }

        public static ScratchListApiDTO ToApiDTO(this ScratchList self)
        {
            return ToDTO<ScratchList, ScratchListApiDTO>(self);
        }

        public static ApprovementDelegationRule FromApiDTO(this ApprovementDelegationRuleApiDTO self)
        {
            return FromDTO<ApprovementDelegationRule, ApprovementDelegationRuleApiDTO>(self);
        }

        public static ApprovementDelegationRuleApiDTO ToApiDTO(this ApprovementDelegationRule self)
        {
            return ToDTO<ApprovementDelegationRule, ApprovementDelegationRuleApiDTO>(self);
        }

        /// <summary>
        /// Copies the 17 listed properties into a new create DTO, and any property not named here
        /// is dropped. A field added to both DTOs must therefore be added here and to the list in
        /// ToEditApiDTO. Values are assigned as they are, so a reference-type property ends up
        /// shared between the source and the result.
        /// </summary>
        public static CreateDemandCommandApiDTO ToCreateApiDTO(this EditDemandCommandApiDTO self)
        {
            return new CreateDemandCommandApiDTO()
            {
                Text = self.Text,
                Title = self.Title,
                Attachments = self.Attachments,
                CommandDelegation = self.CommandDelegation,
                CustomFields = self.CustomFields,
                Deadline = self.Deadline,
                DocumentId = self.DocumentId,
                DocumentType = self.DocumentType,
                Implementors = self.Implementors,
                InnerChiefApproverAppointmentId = self.InnerChiefApproverAppointmentId,
                InnerEmployeeApprovers = self.InnerEmployeeApprovers,
                OuterApprovers = self.OuterApprovers,
                ProfileId = self.ProfileId,
                RatifierAppointmentId = self.RatifierAppointmentId,
                Receivers = self.Receivers,
                SecurityClassification = self.SecurityClassification,
                AcquaintanceDistribution = self.AcquaintanceDistribution,
            };
        }

        /// <summary>
        /// Mirrors ToCreateApiDTO with the same property list. Both methods must stay in step so
        /// that a create, edit, create round trip keeps every copied field.
        /// </summary>
        public static EditDemandCommandApiDTO ToEditApiDTO(this CreateDemandCommandApiDTO self)
        {
            return new EditDemandCommandApiDTO()
            {
                Text = self.Text,
                Title = self.Title,
                Attachments = self.Attachments,
                CommandDelegation = self.CommandDelegation,
                CustomFields = self.CustomFields,
                Deadline = self.Deadline,
                DocumentId = self.DocumentId,
                DocumentType = self.DocumentType,
                Implementors = self.Implementors,
                InnerChiefApproverAppointmentId = self.InnerChiefApproverAppointmentId,
                InnerEmployeeApprovers = self.InnerEmployeeApprovers,
                OuterApprovers = self.OuterApprovers,
                ProfileId = self.ProfileId,
                RatifierAppointmentId = self.RatifierAppointmentId,
                Receivers = self.Receivers,
                SecurityClassification = self.SecurityClassification,
                AcquaintanceDistribution = self.AcquaintanceDistribution,
            };
        }

        /// <summary>
        /// Looks up the converter by the runtime type of the command alone, so a derived command
        /// reaches the converter registered for that exact class. Single throws if none or more
        /// than one converter is registered for it. The cast throws if the result is not a
        /// DocumentCommandApiDTO, and a null self throws NullReferenceException at GetType.
        /// </summary>
        public static DocumentCommandApiDTO ToApiDTO(this DocumentCommand self)
        {
            return (DocumentCommandApiDTO)Service<DTOConverter>.GetInstance()
                .GetByObjectType(DTOConverterMark.Api, self.GetType())
                .Single().ConvertToDTO(self);
        }

        /// <summary>
        /// Keys the lookup on both the runtime command type and the requested DTO type. This still
        /// resolves when a command class has converters to several DTO types, a case where the
        /// untyped overload's Single would throw. The entity type goes first and the DTO type
        /// second, as in GetConverter.
        /// </summary>
        public static TCommandApiDTO ToApiDTO<TCommandApiDTO>(this DocumentCommand self)
            where TCommandApiDTO : DocumentCommandApiDTO
        {
            return (TCommandApiDTO)Service<DTOConverter>.GetInstance()
                .Get(DTOConverterMark.Api, self.GetType(), typeof(TCommandApiDTO))
                .Single().ConvertToDTO(self);
        }

        /// <summary>
        /// Resolves the converter by the runtime DTO type and passes the document to it.
        /// </summary>
        public static DocumentCommand FromApiDTO(this DocumentCommandApiDTO self, Document document)
        {
            var documentCommand = (DocumentCommand)Service<DTOConverter>.GetInstance()
                .GetByDTOType(DTOConverterMark.Api, self.GetType())
                .Single().ConvertFromDTO(self, document);
            // Set after conversion so the returned command is always bound to the given document,
            // whatever the converter assigned.
            documentCommand.Document = document;
            return documentCommand;
        }

        /// <summary>
        /// Keyed on the requested command type plus the runtime DTO type. The cast to TCommand
        /// throws if the converter returns another command class.
        /// </summary>
        public static TCommand FromApiDTO<TCommand>(this DocumentCommandApiDTO self, Document document)
            where TCommand : DocumentCommand
        {
            var documentCommand = (TCommand)Service<DTOConverter>.GetInstance()
                .Get(DTOConverterMark.Api, typeof(TCommand), self.GetType())
                .Single().ConvertFromDTO(self, document);
            // As in the untyped overload, the document passed in overrides anything the converter
            // set.
            documentCommand.Document = document;
            return documentCommand;
        }

        /// <summary>
        /// Every caller in this class passes only the DTO, so converters reached through here
        /// always receive a null document.
        /// </summary>
        private static TEntity FromDTO<TEntity, TApiDTO>(TApiDTO dto, Document document = null) where TApiDTO : ApiDTO
        {
            return (TEntity)GetConverter<TEntity, TApiDTO>().ConvertFromDTO(dto, document);
        }

        /// <summary>
        /// A converter registered for the pair but returning another type fails at this cast with
        /// InvalidCastException.
        /// </summary>
        private static TApiDTO ToDTO<TEntity, TApiDTO>(TEntity entity) where TApiDTO : ApiDTO
        {
            return (TApiDTO)GetConverter<TEntity, TApiDTO>().ConvertToDTO(entity);
        }

        /// <summary>
        /// Keys the lookup on the generic arguments, which are the static types chosen by each
        /// wrapper, not on the runtime type of the object as the command methods do. Single demands
        /// exactly one match: zero converters for (Api, Document, DocumentApiDTO), or two of them,
        /// both throw InvalidOperationException.
        /// </summary>
        private static IDTOConverter GetConverter<TEntity, TApiDTO>() where TApiDTO : ApiDTO
        {
            return Service<DTOConverter>.GetInstance()
                .Get(DTOConverterMark.Api, typeof(TEntity), typeof(TApiDTO))
                .Single();
        }
    }
}

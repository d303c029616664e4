/*
 * Maps domain model objects to their data DTOs and back through paired extension methods. Each
 * public method forwards to ToDTO or FromDTO with its entity and DTO type pair. Those helpers look
 * up the one converter that the DTOConverter service registers under DTOConverterMark.Data for
 * that pair, then cast the untyped result. ToDataDTOWithHistory adds a step of its own, converting
 * each history item through the same path. No state is kept here, and each call repeats the
 * lookup.
 */
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Commands;
using Demands.Core.Data.DTO.Contractors;
using Demands.Core.Data.DTO.Discussion;
using Demands.Core.Data.DTO.Registries;
using Demands.Core.Data.DTO.Search;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Contractors;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypeConfigurations;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Registries;
using Demands.Core.Model.Search;
using Demands.Core.Model.Signatures;
using System;
using System.Linq;

namespace Demands.Core.Data.Extensions
{
	public static class DTOConverterExtensions
	{
		/// <summary>
		/// Leaves History exactly as the registered converter produced it. Use ToDataDTOWithHistory
		/// when history items must be converted here as well.
		/// </summary>
		public static DocumentDataDTO ToDataDTO(this Document self)
		{
			return ToDTO<Document, DocumentDataDTO>(self);
		}

		/// <summary>
		/// Converts the document, then replaces dto.History with a new list built by passing each
		/// item of self.History through ToDataDTO(DocumentHistoryItem), in the same order. For
		/// example, a document with three history entries yields three DTOs, with one converter
		/// lookup per entry. A null self.History makes Select throw ArgumentNullException.
		/// </summary>
		public static DocumentDataDTO ToDataDTOWithHistory(this Document self)
		{
			var dto = ToDTO<Document, DocumentDataDTO>(self);

			dto.History = self.History.Select(x => x.ToDataDTO()).ToList();

			return dto;
		}

		/// <summary>
		/// FromDataDTO and ToDataDTO for Document both resolve the key (Document, DocumentDataDTO),
		/// so one registered converter serves both directions. The same holds for every From/To
		/// pair in this class.
		/// </summary>
		public static Document FromDataDTO(this DocumentDataDTO self)
		{
			return FromDTO<Document, DocumentDataDTO>(self);
		}

		public static DocumentDetails FromDataDTO(this DocumentDetailsDataDTO self)
		{
			return FromDTO<DocumentDetails, DocumentDetailsDataDTO>(self);
		}

		public static DocumentTypeConfigurationDataDTO ToDataDTO(this DocumentTypeConfiguration self)
		{
			return ToDTO<DocumentTypeConfiguration, DocumentTypeConfigurationDataDTO>(self);
		}

		public static DocumentTypeConfiguration FromDataDTO(this DocumentTypeConfigurationDataDTO self)
		{
			return FromDTO<DocumentTypeConfiguration, DocumentTypeConfigurationDataDTO>(self);
		}

		public static ProfileHistoryItemDataDTO ToDataDTO(this ProfileHistoryItem self)
		{
			return ToDTO<ProfileHistoryItem, ProfileHistoryItemDataDTO>(self);
		}

		public static ImplementationSlotDataDTO ToDataDTO(this ImplementationSlot self)
		{
			return ToDTO<ImplementationSlot, ImplementationSlotDataDTO>(self);
		}

		public static DocumentNotificationSettings FromDataDTO(this DocumentNotificationSettingsDataDTO self)
		{
			return FromDTO<DocumentNotificationSettings, DocumentNotificationSettingsDataDTO>(self);
		}

		public static DocumentNotificationSettingsDataDTO ToDataDTO(this DocumentNotificationSettings self)
		{
			return ToDTO<DocumentNotificationSettings, DocumentNotificationSettingsDataDTO>(self);
		}

		public static ProfileHistoryItem FromDataDTO(this ProfileHistoryItemDataDTO self)
		{
			return FromDTO<ProfileHistoryItem, ProfileHistoryItemDataDTO>(self);
		}

		public static OrgUnitDataDTO ToDataDTO(this OrgUnit self)
		{
			return ToDTO<OrgUnit, OrgUnitDataDTO>(self);
		}

		public static Registry FromDataDTO(this RegistryDataDTO self)
		{
			return FromDTO<Registry, RegistryDataDTO>(self);
		}

		public static RegistryDataDTO ToDataDTO(this Registry self)
		{
			return ToDTO<Registry, RegistryDataDTO>(self);
		}

		public static DiscussionMessageDataDTO ToDataDTO(this DiscussionMessage self)
		{
			return ToDTO<DiscussionMessage, DiscussionMessageDataDTO>(self);
		}

		public static DiscussionMessage FromDataDTO(this DiscussionMessageDataDTO self)
		{
			return FromDTO<DiscussionMessage, DiscussionMessageDataDTO>(self);
		}

		public static ImplementationSlot FromDataDTO(this ImplementationSlotDataDTO self)
		{
			return FromDTO<ImplementationSlot, ImplementationSlotDataDTO>(self);
		}

		public static DiscussionMessageReadoutDataDTO ToDataDTO(this DiscussionMessageReadout self)
		{
			return ToDTO<DiscussionMessageReadout, DiscussionMessageReadoutDataDTO>(self);
		}

		public static Token FromDataDTO(this TokenDataDTO self)
		{
			return FromDTO<Token, TokenDataDTO>(self);
		}

		public static TokenDataDTO ToDataDTO(this Token self)
		{
			return ToDTO<Token, TokenDataDTO>(self);
		}

		public static Tag FromDataDTO(this TagDataDTO self)
		{
			return FromDTO<Tag, TagDataDTO>(self);
		}

		public static DiscussionMessageInfo FromDataDTO(this DiscussionMessageInfoDataDTO self)
		{
			return FromDTO<DiscussionMessageInfo, DiscussionMessageInfoDataDTO>(self);
		}

		public static TagDataDTO ToDataDTO(this Tag self)
		{
			return ToDTO<Tag, TagDataDTO>(self);
		}

		public static Attachment FromDataDTO(this AttachmentDataDTO self)
		{
			return FromDTO<Attachment, AttachmentDataDTO>(self);
		}

		public static DocumentAccessHistoryItemDataDTO ToDataDTO(this DocumentAccessHistoryItem self)
		{
			return ToDTO<DocumentAccessHistoryItem, DocumentAccessHistoryItemDataDTO>(self);
		}

		public static DocumentInfoDataDTO ToDataDTO(this DocumentInfo self)
		{
			return ToDTO<DocumentInfo, DocumentInfoDataDTO>(self);
		}

		public static DocumentInfo FromDataDTO(this DocumentInfoDataDTO self)
		{
			return FromDTO<DocumentInfo, DocumentInfoDataDTO>(self);
		}

		public static DocumentHistoryItem FromDataDTO(this DocumentHistoryItemDataDTO self)
		{
			return FromDTO<DocumentHistoryItem, DocumentHistoryItemDataDTO>(self);
		}

		/// <summary>
		/// ToDataDTOWithHistory calls this once per history entry, so the converter lookup also
		/// runs once per entry.
		/// </summary>
		public static DocumentHistoryItemDataDTO ToDataDTO(this DocumentHistoryItem self)
		{
			return ToDTO<DocumentHistoryItem, DocumentHistoryItemDataDTO>(self);
		}

		public static Contractor FromDataDTO(this ContractorDataDTO self)
		{
			return FromDTO<Contractor, ContractorDataDTO>(self);
		}

		public static ContractorDataDTO ToDataDTO(this Contractor self)
		{
			return ToDTO<Contractor, ContractorDataDTO>(self);
		}

		public static SearchQuery FromDataDTO(this SearchQueryDataDTO self)
		{
			return FromDTO<SearchQuery, SearchQueryDataDTO>(self);
		}

		public static SearchQueryDataDTO ToDataDTO(this SearchQuery self)
		{
			return ToDTO<SearchQuery, SearchQueryDataDTO>(self);
		}

		public static UserSettings FromDataDTO(this UserSettingsDataDTO self)
		{
			return FromDTO<UserSettings, UserSettingsDataDTO>(self);
		}

		public static UserSettingsDataDTO ToDataDTO(this UserSettings self)
		{
			return ToDTO<UserSettings, UserSettingsDataDTO>(self);
		}

		public static ContractorRepresentative FromDataDTO(this ContractorRepresentativeDataDTO self)
		{
			return FromDTO<ContractorRepresentative, ContractorRepresentativeDataDTO>(self);
		}

		public static ContractorRepresentativeDataDTO ToDataDTO(this ContractorRepresentative self)
		{
			return ToDTO<ContractorRepresentative, ContractorRepresentativeDataDTO>(self);
		}

		public static ContractorAddress FromDataDTO(this ContractorAddressDataDTO self)
		{
			return FromDTO<ContractorAddress, ContractorAddressDataDTO>(self);
		}

		public static ContractorAddressDataDTO ToDataDTO(this ContractorAddress self)
		{
			return ToDTO<ContractorAddress, ContractorAddressDataDTO>(self);
		}

		public static ApprovementSlot FromDataDTO(this ApprovementSlotDataDTO self)
		{
			return FromDTO<ApprovementSlot, ApprovementSlotDataDTO>(self);
		}

		public static ApprovementSlotDataDTO ToDataDTO(this ApprovementSlot self)
		{
			return ToDTO<ApprovementSlot, ApprovementSlotDataDTO>(self);
		}

		public static DocumentDetailsDataDTO ToDataDTO(this DocumentDetails self)
		{
			return ToDTO<DocumentDetails, DocumentDetailsDataDTO>(self);
		}

		public static Signature FromDataDTO(this SignatureDataDTO self)
		{
			return FromDTO<Signature, SignatureDataDTO>(self);
		}

		public static SignatureDataDTO ToDataDTO(this Signature self)
		{
			return ToDTO<Signature, SignatureDataDTO>(self);
		}

		public static PeriodicDocument FromDataDTO(this PeriodicDocumentDataDTO self)
		{
			return FromDTO<PeriodicDocument, PeriodicDocumentDataDTO>(self);
		}

		public static PeriodicDocumentDataDTO ToDataDTO(this PeriodicDocument self)
		{
			return ToDTO<PeriodicDocument, PeriodicDocumentDataDTO>(self);
		}

		public static ImplementationTask FromDataDTO(this ImplementationTaskDataDTO self)
		{
			return FromDTO<ImplementationTask, ImplementationTaskDataDTO>(self);
		}

		/// <summary>
		/// DocumentBlueprintDataDTO has only a protected constructor, so outside reflection the DTO
		/// passed in here is a derived-class instance. The lookup still keys on the declared
		/// DocumentBlueprintDataDTO type, not on that subclass.
		/// </summary>
		public static DocumentBlueprint FromDataDTO(this DocumentBlueprintDataDTO self)
		{
			return FromDTO<DocumentBlueprint, DocumentBlueprintDataDTO>(self);
		}

		public static DocumentBlueprintDataDTO ToDataDTO(this DocumentBlueprint self)
		{
			return ToDTO<DocumentBlueprint, DocumentBlueprintDataDTO>(self);
		}

		public static ApprovementDelegationRule FromDataDTO(this ApprovementDelegationRuleDataDTO self)
		{
			return FromDTO<ApprovementDelegationRule, ApprovementDelegationRuleDataDTO>(self);
		}

		public static ApprovementDelegationRuleDataDTO ToDataDTO(this ApprovementDelegationRule self)
		{
			return ToDTO<ApprovementDelegationRule, ApprovementDelegationRuleDataDTO>(self);
		}

		public static Section FromDataDTO(this SectionDataDTO self)
		{
			return FromDTO<Section, SectionDataDTO>(self);
		}

		public static SectionDataDTO ToDataDTO(this Section self)
		{
			return ToDTO<Section, SectionDataDTO>(self);
		}

		/// <summary>
		/// The lookup key is the pair (DocumentCommand, CommandDraftDataDTO), so a converter must
		/// be registered under DTOConverterMark.Data for exactly that pair.
		/// </summary>
		public static DocumentCommand FromDraftDataDTO(this CommandDraftDataDTO self)
		{
			return FromDTO<DocumentCommand, CommandDraftDataDTO>(self);
		}

		public static CommandDraftDataDTO ToDraftDataDTO(this DocumentCommand self)
		{
			return ToDTO<DocumentCommand, CommandDraftDataDTO>(self);
		}

		public static ProfileDataDTO ToDataDTO(this Profile self)
		{
			return ToDTO<Profile, ProfileDataDTO>(self);
		}

		public static Profile FromDataDTO(this ProfileDataDTO self)
		{
			return FromDTO<Profile, ProfileDataDTO>(self);
		}

		/// <summary>
		/// Like every method here, this succeeds only if exactly one Data converter is registered
		/// for DeclensionCorrection and its DTO. Otherwise GetConverter throws
		/// InvalidOperationException.
		/// </summary>
		public static DeclensionCorrectionDataDTO ToDataDTO(this DeclensionCorrection self)
		{
			return ToDTO<DeclensionCorrection, DeclensionCorrectionDataDTO>(self);
		}

		public static DeclensionCorrection FromDataDTO(this DeclensionCorrectionDataDTO self)
		{
			return FromDTO<DeclensionCorrection, DeclensionCorrectionDataDTO>(self);
		}
		
		/// <summary>
		/// Passes the DTO as object, with null as the second argument. Casting the result through
		/// object lets it be converted to the unconstrained TObject. If the returned object is not
		/// a TObject, the cast throws InvalidCastException, and a null result stays null when
		/// TObject is a reference type.
		/// </summary>
		private static TObject FromDTO<TObject, TDataDTO>(TDataDTO dto) where TDataDTO : DataDTO
		{
			return (TObject) (object) GetConverter<TObject, TDataDTO>().ConvertFromDTO((object) dto, null);
		}

		/// <summary>
		/// TDataDTO is constrained to the DataDTO class, so this single cast turns a null result
		/// into null. It throws InvalidCastException if the converter returns an object that is not
		/// a TDataDTO.
		/// </summary>
		private static TDataDTO ToDTO<TObject, TDataDTO>(TObject entity) where TDataDTO : DataDTO
		{
			return (TDataDTO) GetConverter<TObject, TDataDTO>().ConvertToDTO((object) entity);
		}

		/// <summary>
		/// Builds the lookup key from the static generic arguments, not from runtime types. So
		/// ToDataDTO on a variable typed Document finds the Document converter even if the object's
		/// runtime type derives from Document. Single throws InvalidOperationException when no
		/// converter, or more than one, matches the mark and type pair.
		/// </summary>
		private static IDTOConverter GetConverter<TEntity, TDataDTO>() where TDataDTO : DataDTO
		{
			return Service<DTOConverter>.GetInstance().Get(DTOConverterMark.Data, typeof (TEntity), typeof (TDataDTO)).Single();
		}
	}
}

/*
 * Registers, in a dependency-injection collection, the converters that map model entities to and
 * from data, view, print, API and command DTOs. Each Register helper takes a given converter or
 * makes a default one, then adds that one object as both an IAutomapperConfiguration and an
 * IDTOConverter, so the map it configures and the conversion it performs come from the same
 * instance. AddModelConverters lists pairs through these helpers, and AddConverters scans an
 * assembly instead. Registrations are appended singletons, so a repeated call adds a second copy,
 * except where TryAddEnumerable is used.
 */
using Demands.Core.Converters.Data;
using Demands.Core.Converters.Data.Commands;
using Demands.Core.Converters.Print;
using Demands.Core.Converters.PublicApi;
using Demands.Core.Converters.PublicApi.Commands;
using Demands.Core.Converters.View;
using Demands.Core.Converters.View.Commands;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Commands;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Data.DTO.Registries;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Documents;
using Demands.DTO;
using Demands.DTO.Command;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Registries;
using Demands.Printing.DinkToDPF.DTO;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using System;
using System.Linq;
using System.Reflection;
using ViewDTO = Demands.Application.View.DTO.ViewDTO;
using CommandViewDTO = Demands.Application.View.DTO.Command.DocumentCommandViewDTO;

namespace Demands.Core.Converters
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Print DTO pairs. A caller passes its own converter subclass to customise the map, or
        /// nothing for the plain one.
        /// </summary>
        public static void RegisterPrintAutomapping<TEntity, TPrintDTO>(this IServiceCollection self, AutomapperPrintDTOConverter<TEntity, TPrintDTO> DTOconverter = null) where TPrintDTO : PrintDTO
        {
            // A supplied converter is used as it is. Null, the default, falls back to a plain
            // instance with no extra member configuration.
            var converter = DTOconverter ?? new AutomapperPrintDTOConverter<TEntity, TPrintDTO>();
            self.AddSingleton<IAutomapperConfiguration>(converter);
            // Both descriptors hold a ready instance, so the container hands back this object
            // rather than building one.
            self.AddSingleton<IDTOConverter>(converter);
        }
        /// <summary>
        /// Data DTO pairs, registered in the same way as the print ones.
        /// </summary>
        public static void RegisterDataAutomapping<TEntity, TDataDTO>(this IServiceCollection self, AutomapperDataDTOConverter<TEntity, TDataDTO> DTOconverter = null) where TDataDTO : DataDTO
        {
            var converter = DTOconverter ?? new AutomapperDataDTOConverter<TEntity, TDataDTO>();
            self.AddSingleton<IAutomapperConfiguration>(converter);
            self.AddSingleton<IDTOConverter>(converter);
        }
        /// <summary>
        /// Command data pairs. The constraints tie the DTO to its own command type, so a DTO made
        /// for one command cannot be registered with another.
        /// </summary>
        public static void RegisterCommandDataAutomapping<TEntity, TDataDTO>(this IServiceCollection self, DocumentCommandDataDTOConverter<TEntity, TDataDTO> DTOconverter = null) where TEntity : DocumentCommand
            where TDataDTO : DocumentCommandDataDTO<TEntity>
        {
            var converter = DTOconverter ?? new DocumentCommandDataDTOConverter<TEntity, TDataDTO>();
            self.AddSingleton<IAutomapperConfiguration>(converter);
            self.AddSingleton<IDTOConverter>(converter);
        }
        /// <summary>
        /// View DTO pairs, which by default map both ways; OnlyConvertToDTO in the converter turns
        /// off the reverse map.
        /// </summary>
        public static void RegisterViewAutomapping<TEntity, TViewDTO>(this IServiceCollection self, AutomapperViewDTOConverter<TEntity, TViewDTO> DTOconverter = null) where TViewDTO : ViewDTO
        {
            var converter = DTOconverter ?? new AutomapperViewDTOConverter<TEntity, TViewDTO>();
            self.AddSingleton<IAutomapperConfiguration>(converter);
            self.AddSingleton<IDTOConverter>(converter);
        }
        /// <summary>
        /// Swaps a registered view converter for another with the same entity and DTO types. The
        /// new instance is added as a mapping configuration, and ReplaceSingleton receives both
        /// types for the IDTOConverter side.
        /// </summary>
        public static void ReplaceViewAutomapping<TReplacable, TReplacer, TEntity, TViewDTO>(this IServiceCollection self)
            where TReplacable: AutomapperViewDTOConverter<TEntity, TViewDTO>
            where TReplacer: AutomapperViewDTOConverter<TEntity, TViewDTO>, new()
            where TViewDTO : ViewDTO
        {
            // Built with new, which the new() constraint allows. Unlike the Register helpers, no
            // ready instance can be passed in.
            var converter = new TReplacer();
            self.AddSingleton<IAutomapperConfiguration>(converter);
            self.ReplaceSingleton<IDTOConverter, TReplacable, TReplacer>();
        }
        /// <summary>
        /// Command view pairs, whose DTO must derive from the aliased DocumentCommandViewDTO.
        /// </summary>
        public static void RegisterCommandViewAutomapping<TEntity, TViewDTO>(this IServiceCollection self, DocumentCommandViewDTOConverter<TEntity, TViewDTO> DTOconverter = null) where TEntity : DocumentCommand
            where TViewDTO : CommandViewDTO
        {
            var converter = DTOconverter ?? new DocumentCommandViewDTOConverter<TEntity, TViewDTO>();
            self.AddSingleton<IAutomapperConfiguration>(converter);
            self.AddSingleton<IDTOConverter>(converter);
        }
        /// <summary>
        /// API DTO pairs; the second type argument must derive from ApiDTO.
        /// </summary>
        public static void RegisterApiAutomapping<TEntity, TViewDTO>(this IServiceCollection self, AutomapperApiDTOConverter<TEntity, TViewDTO> DTOconverter = null) where TViewDTO : ApiDTO
        {
            var converter = DTOconverter ?? new AutomapperApiDTOConverter<TEntity, TViewDTO>();
            self.AddSingleton<IAutomapperConfiguration>(converter);
            self.AddSingleton<IDTOConverter>(converter);
        }
        /// <summary>
        /// Command API pairs, constrained like the command data ones to a DocumentCommand entity.
        /// </summary>
        public static void RegisterCommandApiAutomapping<TEntity, TApiDTO>(this IServiceCollection self, DocumentCommandApiDTOConverter<TEntity, TApiDTO> DTOconverter = null) where TEntity : DocumentCommand
            where TApiDTO : DocumentCommandApiDTO
        {
            var converter = DTOconverter ?? new DocumentCommandApiDTOConverter<TEntity, TApiDTO>();
            self.AddSingleton<IAutomapperConfiguration>(converter);
            self.AddSingleton<IDTOConverter>(converter);
		}
		/// <summary>
		/// Adds the four enum maps for T every time it is called, so two calls for one enum
		/// configure the same maps twice.
		/// </summary>
		public static void AddEnumViewAutomapping<T>(this IServiceCollection self) where T : struct, Enum =>
			self.AddSingleton<IAutomapperConfiguration, EnumValueViewDTOAutomapperConfiguration<T>>();

		/// <summary>
		/// TryAddEnumerable skips the descriptor when one with the same service and implementation
		/// type is already present, so repeated calls for one enum add its maps once.
		/// </summary>
		public static void TryAddEnumViewAutomapping<T>(this IServiceCollection self) where T : struct, Enum =>
			self.TryAddEnumerable(ServiceDescriptor.Singleton<IAutomapperConfiguration, EnumValueViewDTOAutomapperConfiguration<T>>());

		/// <summary>
		/// Registers a configuration class by type only. It is not added as an IDTOConverter, so it
		/// contributes maps but cannot be resolved as a converter.
		/// </summary>
		public static void RegisterAutomapperConfiguration<TAutomapperConfiguration>(this IServiceCollection self) where TAutomapperConfiguration : class, IAutomapperConfiguration =>
			self.AddSingleton<IAutomapperConfiguration, TAutomapperConfiguration>();

		/// <summary>
		/// The model's objects and commands whose members map by name or through a shared converter
		/// and need no converter class of their own, with the enums that the view DTOs show as
		/// <c>EnumValueViewDTO</c>.
		/// </summary>
		public static void AddModelConverters(this IServiceCollection self)
		{
			// Plain data maps built from the default data converter, with no member customisation.
			self.RegisterDataAutomapping<Tag, TagDataDTO>();
			self.RegisterDataAutomapping<Registry, RegistryDataDTO>();
			self.RegisterDataAutomapping<RegistryNumberComponent, RegistryNumberComponentDataDTO>();
			self.RegisterDataAutomapping<RetroactiveRegistrationStrategy, RetroactiveRegistrationStrategyDataDTO>();
			self.RegisterDataAutomapping<DocumentAccessHistoryItem, DocumentAccessHistoryItemDataDTO>();

			// The commands whose stored form maps by name, so that their slots, comments and documents
			// come back with the history (the note stickers read them).
			self.RegisterCommandDataAutomapping<ImplementDocumentCommand, ImplementDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<BackToWorkDocumentCommand, BackToWorkDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<ReturnToWorkDocumentCommand, ReturnToWorkDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<RefuseToImplementDocumentCommand, RefuseToImplementDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<VerifyDocumentCommand, VerifyDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<RevokeImplementationSlotDocumentCommand, RevokeImplementationSlotDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<MarkAsReadyForImplementDocumentCommand, MarkAsReadyForImplementDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<TakeInWorkDocumentCommand, TakeInWorkDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<RefuseToApproveDocumentCommand, RefuseToApproveDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<SetDeadlineDocumentCommand, SetDeadlineDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<RequestDeadlinePostponementDocumentCommand, RequestDeadlinePostponementDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<AcceptDeadlinePostponementDocumentCommand, AcceptDeadlinePostponementDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<RejectDeadlinePostponementDocumentCommand, RejectDeadlinePostponementDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<AcquaintanceWithDocumentCommand, AcquaintanceWithDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<EditAcquaintanceCommentDocumentCommand, EditAcquaintanceCommentDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<SetOneselfImplementorDocumentCommand, SetOneselfImplementorDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<UnsetOneselfImplementorDocumentCommand, UnsetOneselfImplementorDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<SetOneselfResponsibleDocumentCommand, SetOneselfResponsibleDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<UnsetOneselfResponsibleDocumentCommand, UnsetOneselfResponsibleDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<AddAttachmentsDocumentCommand, AddAttachmentsDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<AddToControlDocumentCommand, AddToControlDocumentCommandDataDTO>();
			// This data DTO's name does not follow the command's name. The pairing is fixed by the
			// type arguments alone.
			self.RegisterCommandDataAutomapping<AttachScannedDocumentCommand, AttachScannedDocumentOrderCommandDataDTO>();
			self.RegisterCommandDataAutomapping<BackToCoordinationDocumentCommand, BackToCoordinationDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<DeleteDocumentCommand, DeleteDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<EditAcquaintanceDistributionCommand, EditAcquaintanceDistributionCommandDataDTO>();
			self.RegisterCommandDataAutomapping<EditApprovementDocumentCommand, EditApprovementDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<EditTextStatusDocumentCommand, EditTextStatusDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<FinishCoordinationDocumentCommand, FinishCoordinationDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<GiveBackSignDocumentCommand, GiveBackSignDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<RegisterDocumentCommand, RegisterDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<RejectDocumentCommand, RejectDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<RemoveFromControlDocumentCommand, RemoveFromControlDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<ResendToApprovementDocumentCommand, ResendToApprovementDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<RevertAcceptDocumentCommand, RevertAcceptDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<RevertEditDocumentCommand, RevertEditDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<RevertRefuseToApproveDocumentCommand, RevertRefuseToApproveDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<RevertRejectDocumentCommand, RevertRejectDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<RevokeDocumentCommand, RevokeDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<RevokeSignDocumentCommand, RevokeSignDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<SaveDocumentCommand, SaveDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<SendToApprovementDocumentCommand, SendToApprovementDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<SetAnswerDocumentCommand, SetAnswerDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<SetRequestDocumentCommand, SetRequestDocumentCommandDataDTO>();
			self.RegisterCommandDataAutomapping<UnsetOneselfControllerDocumentCommand, UnsetOneselfControllerDocumentCommandDataDTO>();

			// Acquaintance distributions map both ways to their view DTO through the default view
			// converter.
			self.RegisterViewAutomapping<AcquaintanceDistribution, AcquaintanceDistributionViewDTO>();
			// The Try form keeps SecurityClassification from getting a second set of enum maps if
			// it is already registered.
			self.TryAddEnumViewAutomapping<SecurityClassification>();

			// The commands whose screen form the shared command converters map: a leaf converter closed
			// over the command's own view DTO, or the base one.
			self.RegisterCommandViewAutomapping(new AcceptDocumentCommandViewDTOConverter<AcceptDocumentCommandViewDTO>());
			// These leaf converters are generic classes, each closed here over one view DTO.
			// AddConverters passes over open generic definitions, so they are registered by hand.
			// The entity type argument is inferred from the converter's
			// DocumentCommandViewDTOConverter base.
			self.RegisterCommandViewAutomapping(new AddImplementationDocumentCommandViewDTOConverter<AddImplementationDocumentCommandViewDTO>());
			self.RegisterCommandViewAutomapping(new ImplementDocumentCommandViewDTOConverter<ImplementDocumentCommandViewDTO>());
			self.RegisterCommandViewAutomapping(new MarkAsReadyForImplementDocumentCommandViewDTOConverter<MarkAsReadyForImplementDocumentCommandViewDTO>());
			self.RegisterCommandViewAutomapping(new RejectDocumentCommandViewDTOConverter<RejectDocumentCommandViewDTO>());
			self.RegisterCommandViewAutomapping(new SetImplementationDocumentCommandViewDTOConverter<SetImplementationDocumentCommandViewDTO>());
			self.RegisterCommandViewAutomapping(new SetOneselfResponsibleDocumentCommandViewDTOConverter<SetOneselfResponsibleDocumentCommandViewDTO>());
			// From here on, the base command view converter is used with its default maps.
			self.RegisterCommandViewAutomapping<AddAttachmentsDocumentCommand, AddAttachmentsDocumentCommandViewDTO>();
			self.RegisterCommandViewAutomapping<AttachScannedDocumentCommand, AttachScannedDocumentCommandViewDTO>();
			self.RegisterCommandViewAutomapping<BackToCoordinationDocumentCommand, BackToCoordinationDocumentCommandViewDTO>();
			self.RegisterCommandViewAutomapping<BackToWorkDocumentCommand, BackToWorkDocumentCommandViewDTO>();
			self.RegisterCommandViewAutomapping<DeleteDocumentCommand, DeleteDocumentCommandViewDTO>();
			self.RegisterCommandViewAutomapping<EditAcquaintanceCommentDocumentCommand, EditAcquaintanceCommentDocumentCommandViewDTO>();
			self.RegisterCommandViewAutomapping<EditTextStatusDocumentCommand, EditTextStatusDocumentCommandViewDTO>();
			self.RegisterCommandViewAutomapping<FinishCoordinationDocumentCommand, FinishCoordinationDocumentCommandViewDTO>();
			// Preapprove and prereject commands get view maps here, with no data map in this
			// method.
			self.RegisterCommandViewAutomapping<PreapproveDocumentCommand, PreapproveDocumentCommandViewDTO>();
			self.RegisterCommandViewAutomapping<PrerejectDocumentCommand, PrerejectDocumentCommandViewDTO>();
			self.RegisterCommandViewAutomapping<RefuseToImplementResponsibilityDocumentCommand, RefuseToImplementResponsibilityDocumentCommandViewDTO>();
			self.RegisterCommandViewAutomapping<RevertAcceptDocumentCommand, RevertAcceptDocumentCommandViewDTO>();
			self.RegisterCommandViewAutomapping<RevertEditDocumentCommand, RevertEditDocumentCommandViewDTO>();
			self.RegisterCommandViewAutomapping<RevertRefuseToApproveDocumentCommand, RevertRefuseToApproveDocumentCommandViewDTO>();
			self.RegisterCommandViewAutomapping<RevertRejectDocumentCommand, RevertRejectDocumentCommandViewDTO>();
			self.RegisterCommandViewAutomapping<RevokeDocumentCommand, RevokeDocumentCommandViewDTO>();
			self.RegisterCommandViewAutomapping<UnsetOneselfImplementorDocumentCommand, UnsetOneselfImplementorDocumentCommandViewDTO>();
			self.RegisterCommandViewAutomapping<EditAcquaintanceDistributionCommand, EditAcquaintanceDistributionCommandViewDTO>();
			// Setting a deadline, and accepting or rejecting a postponement, have view maps. The
			// request command appears only in the data list above.
			self.RegisterCommandViewAutomapping<SetDeadlineDocumentCommand, SetDeadlineDocumentCommandViewDTO>();
			self.RegisterCommandViewAutomapping<AcceptDeadlinePostponementDocumentCommand, AcceptDeadlinePostponementDocumentCommandViewDTO>();
			self.RegisterCommandViewAutomapping<RejectDeadlinePostponementDocumentCommand, RejectDeadlinePostponementDocumentCommandViewDTO>();
		}

		/// <summary>
		/// Every converter and mapping configuration class of the assembly (not abstract, not open
		/// generic, made without arguments): one instance each, registered under both interfaces as
		/// the helpers above do, so the mapper is built from the converter that converts.
		/// </summary>
		public static void AddConverters(this IServiceCollection self, Assembly assembly) =>
			assembly.GetTypes()
				.Where(x => x is { IsClass: true, IsAbstract: false, IsGenericTypeDefinition: false } && x.GetConstructor(Type.EmptyTypes) != null)
				.Where(x => typeof(IAutomapperConfiguration).IsAssignableFrom(x) || typeof(IDTOConverter).IsAssignableFrom(x))
				.Select(Activator.CreateInstance)
				.ForEach(x =>
				{
					// GetConstructor(Type.EmptyTypes) finds only public parameterless
					// constructors, so a class with only a non-public one is skipped.
					// Activator.CreateInstance runs at registration time, so a constructor that
					// throws stops the whole scan.
					if (x is IAutomapperConfiguration configuration)
						self.AddSingleton(configuration);
					// The two checks are independent, not else-if. A class that only configures
					// the mapper is registered only as IAutomapperConfiguration.
					if (x is IDTOConverter converter)
						self.AddSingleton(converter);
				});
	}
}

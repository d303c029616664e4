using System.Globalization;
using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Profile = Demands.Core.Model.Profiles.Profile;
using Demands.Services.Types;

namespace Demands.Core.Converters.Data.Documents;

/// <summary>
/// The stored form of a document: its type, number and author by id, the versions' dates as text,
/// the custom fields through the field converters of its type. Back from storage the document is
/// made as the model class its type names, and its type and author are looked up again. The slots,
/// history and the other lists map through their own maps by name.
/// </summary>
public class DocumentDataDTOConverter : AutomapperDataDTOConverter<Document, DocumentDataDTO>
{
	private const string DateFormat = "yyyy-MM-dd";

	private static IDocumentFieldService DocumentFieldService => Service<IDocumentFieldService>.GetInstance();

	private static IDocumentTypeProvider DocumentTypeProvider => Service<IDocumentTypeProvider>.GetInstance();

	protected override void ConfigureToDTO(IMappingExpression<Document, DocumentDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.TypeId, x => x.MapFrom((c, _) => c.Type.Id));
		config.ForMember(x => x.Number, x => x.MapFrom((c, _) => c.Number == null ? null : c.Number.ToString()));
		config.ForMember(x => x.UpdateDate, x => x.Ignore());
		config.ForMember(x => x.AuthorProfileType, x => x.MapFrom((c, _) => c.AuthorProfile == null ? default : c.AuthorProfile.Type));
		config.ForMember(x => x.AuthorProfileRealEmployeeId, x => x.MapFrom((c, _) => c.AuthorProfile == null ? default : c.AuthorProfile.RealEmployee.Id));
		config.ForMember(x => x.AuthorProfileAppointmentId, x => x.MapFrom((c, _) => c.AuthorProfile == null ? default : c.AuthorProfile.Appointment.Id));
		config.ForMember(x => x.Versions, x => x.MapFrom((c, _) => c.Versions.ToDictionary(v => v.Key, v => v.Value.ToString(DateFormat, CultureInfo.InvariantCulture))));
		config.ForMember(x => x.CustomFields, x => x.MapFrom((c, _) => DocumentFieldService.ConvertToDataDTO(c.Type.Id, c.CustomFields)));
		// The request is one of the relations and is stored with them; it is also stored apart, so it can be read without them.
		config.ForMember(x => x.Request, x => x.MapFrom(c => c.Request));
		config.ForMember(x => x.Coordination, x => x.MapFrom(c => c.Empowerment));
		// The model holds no corrections of a document: the list stays empty.
		config.ForMember(x => x.Corrections, x => x.Ignore());
	}

	protected override void ConfigureFromDTO(IMappingExpression<DocumentDataDTO, Document> config)
	{
		base.ConfigureFromDTO(config);

		config.ConstructUsing((dto, _) => (Document)Activator.CreateInstance(DocumentTypeProvider.GetType(dto.TypeId).ModelType ?? typeof(Document)));
		config.ForMember(x => x.Type, x => x.MapFrom((dto, _) => DocumentTypeProvider.GetType(dto.TypeId)));
		config.ForMember(x => x.Number, x => x.MapFrom((dto, _) => dto.Number == null ? null : DocumentNumber.ParseExact(dto.Number)));
		config.ForMember(x => x.AuthorProfile, x => x.MapFrom((dto, _) => dto.AuthorProfileAppointmentId == Guid.Empty ? null
			: new Profile(dto.AuthorProfileType, Organization.GetEmployee(dto.AuthorProfileRealEmployeeId), Organization.GetAppointment(dto.AuthorProfileAppointmentId))));
		config.ForMember(x => x.Versions, x => x.MapFrom((dto, _) => dto.Versions.ToDictionary(v => v.Key, v => DateOnly.ParseExact(v.Value, DateFormat, CultureInfo.InvariantCulture))));
		config.ForMember(x => x.CustomFields, x => x.MapFrom((dto, _) => DocumentFieldService.ConvertFromDataDTO(dto.TypeId, dto.CustomFields)));
		// The request comes back with the relations.
		config.ForMember(x => x.Request, x => x.Ignore());
		config.ForMember(x => x.Empowerment, x => x.MapFrom(dto => dto.Coordination));
		config.AfterMap(LinkSlots);
	}

	/// <summary>
	/// The slots get their document back, and the implementation slots and delegations their task,
	/// approvement slot and previous slots, the listeners their approvement slot, the verifiers their
	/// implementation slot, the task controllers their task and granting seat and the signatures their
	/// scratch list (the document's or a coordination slot's), found by the ids stored with them; the
	/// coordination slots and the command drafts get their document too.
	/// </summary>
	private static void LinkSlots(DocumentDataDTO dto, Document document)
	{
		document.Approvement.ForEach(x =>
		{
			x.Document = document;
			x.Preapprovement.ForEach(p => p.Document = document);
		});
		document.Empowerment.ForEach(x => x.Document = document);
		document.CommandDrafts.ForEach(x => x.Document = document);
		LinkScratchLists(dto, document);

		var approvement = document.Approvement.ToDictionary(x => x.Id);
		foreach (var slotDto in dto.Acquaintance)
		{
			var slot = document.Acquaintance.Single(x => x.Id == slotDto.Id);
			slot.Document = document;
			slot.ParentSlot = approvement.GetValueOrDefault(slotDto.ParentSlotId)!;
		}

		var tasks = document.ImplementationTasks.ToDictionary(x => x.Id);
		var implementation = document.Implementation.ToDictionary(x => x.Id);
		foreach (var slotDto in dto.Implementation)
		{
			var slot = implementation[slotDto.Id];
			slot.Document = document;
			slot.Task = slotDto.TaskId is { } taskId ? tasks.GetValueOrDefault(taskId) : null;
			slot.ParentSlot = approvement.GetValueOrDefault(slotDto.ParentSlotId);
			slot.PreviousSlots = slotDto.PreviousSlotsIds.Where(implementation.ContainsKey).Select(x => implementation[x]).ToList();
			var delegationDtos = slotDto.Delegations.ToDictionary(x => x.Id);
			slot.Delegations.ForEach(x => x.Task = delegationDtos[x.Id].TaskId is { } id ? tasks.GetValueOrDefault(id) : null);
		}

		foreach (var slotDto in dto.Verification)
		{
			var slot = document.Verification.Single(x => x.Id == slotDto.Id);
			slot.Document = document;
			slot.ImplementationSlot = implementation.GetValueOrDefault(slotDto.ImplementationSlotId);
		}

		var seats = document.ImplementationControl.ToDictionary(x => x.Id);
		foreach (var seatDto in dto.ImplementationControl)
		{
			seats[seatDto.Id].ImplementationTask = tasks.GetValueOrDefault(seatDto.ImplementationTaskId)!;
			seats[seatDto.Id].GranterSeat = seatDto.GranterSeatId is { } granterId ? seats.GetValueOrDefault(granterId)! : null!;
		}
	}

	private static void LinkScratchLists(DocumentDataDTO dto, Document document)
	{
		var scratchLists = document.Scratches.Concat(document.Empowerment.Select(x => x.ScratchList))
			.Where(x => x != null).DistinctBy(x => x.Id).ToDictionary(x => x.Id);
		document.Empowerment.Where(x => x.ScratchList != null).ForEach(x => x.ScratchList = scratchLists[x.ScratchList.Id]);
		var signatureDtos = dto.Approvement.Concat<SignatureSlotDataDTO>(dto.Approvement.SelectMany(x => x.Preapprovement))
			.Concat(dto.Acquaintance).Concat(dto.Implementation).Concat(dto.Verification).Concat(dto.Coordination)
			.Where(x => x.Signature != null).ToDictionary(x => x.Signature.Id, x => x.Signature);
		var slots = document.Approvement.Concat<SignatureSlot>(document.Approvement.SelectMany(x => x.Preapprovement))
			.Concat(document.Acquaintance).Concat(document.Implementation).Concat(document.Verification).Concat(document.Empowerment);
		foreach (var signature in slots.Select(x => x.Signature).Where(x => x != null))
		{
			signature!.ScratchList = signatureDtos[signature.Id].ScratchListId is { } id ? scratchLists.GetValueOrDefault(id) : null;
		}
	}
}

/// <summary>
/// Who gets the document for acquaintance, stored as ids and looked up again in the org structure.
/// </summary>
public class AcquaintanceDistributionDataDTOConverter : AutomapperDataDTOConverter<AcquaintanceDistribution, AcquaintanceDistributionDataDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<AcquaintanceDistribution, AcquaintanceDistributionDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.AppointmentIds, x => x.MapFrom((c, _) => c.Appointments.Select(a => a.Id).ToList()));
		config.ForMember(x => x.OrgUnitIds, x => x.MapFrom((c, _) => c.OrgUnits.Select(o => o.Id).ToList()));
	}

	protected override void ConfigureFromDTO(IMappingExpression<AcquaintanceDistributionDataDTO, AcquaintanceDistribution> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.Appointments, x => x.MapFrom((dto, _) => dto.AppointmentIds.Select(Organization.GetAppointment).ToList()));
		config.ForMember(x => x.OrgUnits, x => x.MapFrom((dto, _) => dto.OrgUnitIds.Select(Organization.GetOrgUnit).ToList()));
	}
}

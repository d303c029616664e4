/*
 * Both directions are AutoMapper member rules added on top of the base configuration. Outgoing
 * rules turn references into ids, storing null or Guid.Empty for absent ones. Incoming rules turn
 * ids back into objects through Organization and through a document type provider fetched from
 * Service.
 */
using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Services.Types;
using Profile = Demands.Core.Model.Profiles.Profile;

namespace Demands.Core.Converters.Data.Documents;

/// <summary>
/// An item of a profile's history: receiver and initiator stored flattened as real employee, profile
/// type and appointment, the document type and org units by id, the document's history item by id
/// (it is stored with the document). Back from storage they are looked up again; the document's
/// history item is read only where the stored record carries it.
/// </summary>
public class ProfileHistoryItemDataDTOConverter : AutomapperDataDTOConverter<ProfileHistoryItem, ProfileHistoryItemDataDTO>
{
	/// <summary>
	/// An expression-bodied property resolves the provider from Service on every access instead of
	/// holding it.
	/// </summary>
	private static IDocumentTypeProvider DocumentTypeProvider => Service<IDocumentTypeProvider>.GetInstance();

	protected override void ConfigureToDTO(IMappingExpression<ProfileHistoryItem, ProfileHistoryItemDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.DocumentTypeId, x => x.MapFrom((c, _) => c.DocumentType == null ? (Guid?)null : c.DocumentType.Id));
		config.ForMember(x => x.ReceiverRealEmployeeId, x => x.MapFrom((c, _) => c.Receiver.RealEmployee.Id));
		config.ForMember(x => x.ReceiverAppointmentId, x => x.MapFrom((c, _) => c.Receiver.Appointment.Id));
		config.ForMember(x => x.ReceiverProfileType, x => x.MapFrom((c, _) => c.Receiver.Type));
		// A missing initiator is stored as Guid.Empty ids with the default profile type. ToProfile
		// reads the empty appointment id back as no initiator.
		config.ForMember(x => x.InitiatorRealEmployeeId, x => x.MapFrom((c, _) => c.Initiator == null ? Guid.Empty : c.Initiator.RealEmployee.Id));
		config.ForMember(x => x.InitiatorAppointmentId, x => x.MapFrom((c, _) => c.Initiator == null ? Guid.Empty : c.Initiator.Appointment.Id));
		config.ForMember(x => x.InitiatorProfileType, x => x.MapFrom((c, _) => c.Initiator == null ? default : c.Initiator.Type));
		config.ForMember(x => x.FromOrgUnitId, x => x.MapFrom((c, _) => c.FromOrgUnit == null ? Guid.Empty : c.FromOrgUnit.Id));
		// A null org unit list is stored as an empty list, so it comes back as an empty list
		// rather than null.
		config.ForMember(x => x.ToOrgUnitIds, x => x.MapFrom((c, _) => c.ToOrgUnits == null ? new List<Guid>() : c.ToOrgUnits.Select(o => o.Id).ToList()));
		config.ForMember(x => x.DocumentHistoryItemId, x => x.MapFrom((c, _) => c.DocumentHistoryItem == null ? (Guid?)null : c.DocumentHistoryItem.Id));
		// Only the id of the document's history item is written; the item itself is ignored by
		// this mapping.
		config.ForMember(x => x.DocumentHistoryItem, x => x.Ignore());
	}

	protected override void ConfigureFromDTO(IMappingExpression<ProfileHistoryItemDataDTO, ProfileHistoryItem> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.DocumentType, x => x.MapFrom((dto, _) => dto.DocumentTypeId == null ? null : DocumentTypeProvider.GetType(dto.DocumentTypeId.Value)));
		// The receiver also goes through ToProfile, so a stored empty appointment id would give a
		// null receiver.
		config.ForMember(x => x.Receiver, x => x.MapFrom((dto, _) => ToProfile(dto.ReceiverProfileType, dto.ReceiverRealEmployeeId, dto.ReceiverAppointmentId)));
		config.ForMember(x => x.Initiator, x => x.MapFrom((dto, _) => ToProfile(dto.InitiatorProfileType, dto.InitiatorRealEmployeeId, dto.InitiatorAppointmentId)));
		config.ForMember(x => x.FromOrgUnit, x => x.MapFrom((dto, _) => dto.FromOrgUnitId == Guid.Empty ? null : Organization.GetOrgUnit(dto.FromOrgUnitId)));
		// A null id list read from storage also yields an empty list.
		config.ForMember(x => x.ToOrgUnits, x => x.MapFrom((dto, _) => (dto.ToOrgUnitIds ?? new List<Guid>()).Select(Organization.GetOrgUnit).ToList()));
	}

	/// <summary>
	/// The appointment id alone decides whether a profile exists. With Guid.Empty no lookup
	/// happens; otherwise the employee and the appointment are fetched and combined with the stored
	/// type.
	/// </summary>
	private static Profile? ToProfile(Model.Profiles.ProfileType type, Guid realEmployeeId, Guid appointmentId) =>
		appointmentId == Guid.Empty ? null : new Profile(type, Organization.GetEmployee(realEmployeeId), Organization.GetAppointment(appointmentId));
}

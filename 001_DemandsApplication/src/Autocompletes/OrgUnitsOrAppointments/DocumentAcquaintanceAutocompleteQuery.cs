/*
 * Offers appointments and org units as acquaintance receivers for one document and marks which of
 * them may not be chosen. InitializeAsync loads the document and caches the user's subordinate
 * appointments and org units along with every implementor id. Convert and SetUnavailableAsync then
 * read that state. GetItems turns preset ids into items, Convert builds a view DTO with a
 * subordinate flag and responsible data, and SetUnavailableAsync applies the selection rules and
 * adds comments.
 */
using Demands.Services;
using Demands.Core.Model.Signatures;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Documents;
using Demands.Core.Model;
using Demands.Core;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Extensions;
using Demands.Services.Extensions;
using System.Linq.Expressions;
using Demands.Services.LanguageUtils;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Application.Autocompletes.OrgUnitsOrAppointments;

public class DocumentAcquaintanceAutocompleteQuery : OrgUnitOrAppointmentAutocompleteQuery
{
	private IDocumentService DocumentApi => Service<IDocumentService>.GetInstance();
	protected IActivityTextEngine TextEngine => Service<IActivityTextEngine>.GetInstance();

	public Guid DocumentId { get; set; }
	public Guid? ImplementationSlotId { get; set; }

	#region ViewModel

	protected Document Document { get; set; } = default!;
	protected HashSet<Appointment> Subordinates { get; set; } = default!;
	protected HashSet<OrgUnit> OrgUnitsSubordinates { get; set; } = default!;

	/// <summary>
	/// Starts empty so that a missing document leaves no one flagged as already implementing.
	/// </summary>
	private HashSet<Guid> _documentImplementorIds = new();

	#endregion

	#region Preset

	protected override int PresetCount => 10;

	protected override Task<List<AutocompleteItem<Entity>>> GetItems(IEnumerable<Guid> itemsIds, CancellationToken ct)
	{
		var ids = itemsIds.ToArray();

		// The same ids are looked up as both appointments and org units. Only active main
		// appointments and undeleted org units survive.
		var appointmentItems = AppointmentService.Get(ids)
												 .Where(x => x.IsActive)
												 .Where(x => x.IsMain)
												 .Select(x => x.ToEntityAutocompleteItem())
												 .ToList();

		var orgUnitItems = OrgUnitService.Get(ids)
										 .Where(x => !x.IsDeleted)
										 .Select(x => x.ToEntityAutocompleteItem())
										 .ToList();

		// Org units come first. Union drops any item equal to one already taken.
		return orgUnitItems.Union(appointmentItems).ToList().AsTask();
	}

	protected override object? Convert(Entity entity)
	{
		if (entity is null) return null;

		DocumentAcquaintanceViewDTO result = entity switch
		{
			Appointment appointment => Convert(appointment, Profile, Subordinates),
			OrgUnit orgUnit         => new DocumentAcquaintanceViewDTO { OrgUnit = orgUnit.ToViewDTO() },
			_                       => throw new ArgumentOutOfRangeException(nameof(entity))
		};

		// Every converted entity gets responsible data except members of the slot's implementors.
		result.Responsible = GetResponsible(entity);

		return result;
	}

	private SetResponsiblesDocumentCommandViewDTO.ResponsibleViewDTO? GetResponsible(Entity entity)
	{
		// The slot members are recomputed on each call, once per converted entity.
		var implementationMembersId = GetSlotImplementors(Document, ImplementationSlotId).Select(x => x.Id).ToHashSet();

		if (implementationMembersId.Contains(entity.Id)) return null;

		var result = new SetResponsiblesDocumentCommandViewDTO.ResponsibleViewDTO();

		if (entity is OrgUnit orgUnit)
		{
			result.OrgUnit = orgUnit.ToViewDTO();
		}
		else
		{
			result.Appointment = ((Appointment) entity).ToViewDTO();
		}

		// True when the entity is a member of any implementation slot, including org-unit members.
		result.IsAlreadyImplementing = _documentImplementorIds.Contains(entity.Id);

		return result;
	}

	public List<DocumentAcquaintanceViewDTO> Convert(IEnumerable<Appointment> appointments, Profile profile)
	{
		// Subordinates are computed from the given profile, not taken from the cached set.
		var subordinates = profile.Appointment.GetSubordinates().ToHashSet();

		return appointments.Select(x => Convert(x, profile, subordinates)).ToList();
	}

	protected virtual DocumentAcquaintanceViewDTO Convert(Appointment appointment,
														  Profile profile,
														  HashSet<Appointment> profileAppointmentSubordinates)
	{
		return new DocumentAcquaintanceViewDTO
		{
			Appointment = appointment.ToViewDTO(),
			IsSubordinate = profileAppointmentSubordinates.Contains(appointment)
		};
	}

	#endregion

	#region Send

	protected override async Task SetUnavailableAsync(ICollection<AutocompleteItem<Entity>> items)
	{
		await base.SetUnavailableAsync(items);

		// Reached through the profile's appointment's employee, so all of that employee's
		// appointments are blocked.
		var ownAppointments = Profile.Appointment.Employee.Appointments.ToList();

		items.Where(x => ownAppointments.Contains(x.Value)).ForEach(x => x.SetUnavailable("Нельзя назначить себя"));

		items.Where(x => x.Value == Document.AuthorProfile.Appointment)
			 .ForEach(x => x.SetUnavailable("Нельзя назначить автора документа"));

		// Only the first acquaintance per owner id is kept, which keeps ToDictionary from failing
		// on duplicates. The sender is then taken from that entry.
		var acquaintances = Document.Acquaintance
									.DistinctBy(x => x.Owner.Id)
									.ToDictionary(x => x.Owner, x => x.Sender);

		foreach (var item in items)
		{
			if (item.Value is Appointment appointment && acquaintances.ContainsKey(appointment))
			{
				var sender = acquaintances[appointment].Employee;

				// The sender's name is put in the ablative case, and the ending in the text is
				// then fitted to the receiver's gender.
				var senderFioWithInitials =
					Language.Declension.LastNameWithInitials(sender, DeclensionCase.Ablative);

				var receiver = appointment.Employee;

				item.Comment =
					TextEngine.ReplaceEndings($"Уже ознакомлен[ending] {senderFioWithInitials}",
											  receiver.Gender);
			}
		}

		// An org unit is allowed if it is the user's own unit, nested in it, or among the user's
		// subordinate org units.
		var orgUnitCandidates = Profile.Appointment.OrgUnit.GetOrgUnitAndDescendants().ToHashSet();
		orgUnitCandidates.AddRange(OrgUnitsSubordinates);

		items.Where(x => x.Value is OrgUnit)
			 .Where(x => !orgUnitCandidates.Contains(x.Value))
			 .ForEach(x => x.SetUnavailable("Только подчинённые подразделения, либо вложенные в ваше самостоятельное подразделение"));

		// An appointment is allowed if it is in the user's org unit, is a supervisor, is a
		// subordinate, or owns an approvement whose purpose is not one of the two inner ones.
		var appointmentsCandidates =
			AppointmentService.GetAllByOrgUnit(Profile.Appointment.OrgUnit.Id);
		
		Profile.Appointment.GetSupervisors().ForEach(x => appointmentsCandidates.Add(x));

		Document.Approvement.Where(x => x.Purpose != "InnerEmployeeApproving")
				.Where(x => x.Purpose != "InnerChiefApproving")
				.ForEach(x => appointmentsCandidates.Add(x.Owner));

		appointmentsCandidates.AddRange(Subordinates);

		items.Where(x => x.Value is Appointment)
			 .Where(x => !appointmentsCandidates.Contains(x.Value))
			 .ForEach(x => x.SetUnavailable("Не является подчинённым, начальником или согласующим"));
	}

	/// <summary>
	/// The search term is not applied to these items.
	/// </summary>
	protected override IEnumerable<AutocompleteItem<Entity>> ApplyTermToEntity(IEnumerable<AutocompleteItem<Entity>> query)
	{
		return query;
	}

	protected override IOrderedEnumerable<AutocompleteItem<Entity>> ApplyOrder(IEnumerable<AutocompleteItem<Entity>> query)
	{
		// A constant key leaves items in source order, because OrderBy is stable.
		return query.OrderBy(_ => 1);
	}

	#endregion

	#region Initialize

	private static List<Appointment> GetSlotImplementors(Document document, Guid? implementationSlotId)
	{
		if (document is null || !implementationSlotId.HasValue) return new List<Appointment>();

		// Single throws if the slot id is absent from the document or appears twice.
		var implementationSlot = document.Implementation.Single(x => x.Id == implementationSlotId!.Value);

		// A slot sent to a member that has a parent reports the parent slot's members. Any other
		// slot reports its own members.
		if (implementationSlot.ImplementationState != ImplementationState.SentToMember || implementationSlot.ParentSlot is null)
			return implementationSlot.GetMembers();

		return implementationSlot.ParentSlot.GetMembers();
	}

	protected override async Task InitializeAsync()
	{
		Subordinates = Profile.Appointment.GetSubordinates().ToHashSet();
		OrgUnitsSubordinates = Profile.Appointment.GetOrgUnitSubordinates().ToHashSet();

		Document = await DocumentApi.Get(DocumentId);
		Viewer = Profile.Appointment;
		// A null document keeps the existing empty set.
		_documentImplementorIds =
			Document?.Implementation.SelectMany(x => x.GetMembersIncludingOrgUnits()).Select(x => x.Id).ToHashSet()
			?? _documentImplementorIds;
	}

	#endregion
}

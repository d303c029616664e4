/*
 * Works out who is involved in a document and at which stage. It groups acquaintance holders by
 * progress, lists delegation granters while signing or verification is underway, and finds the
 * holders of implementation delegations and slots under control. GetProfile chooses which of a
 * user's profiles should open a document. It tries SelectProfile first, then profiles whose view
 * scope covers the author, an approver or an under-control holder, then profiles that share a
 * holder with the document. The under-control holder ids computed further down are one of the
 * inputs to that profile choice.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Extensions;
using Demands.Services.Profiles;
using Demands.Services.Triggers;
using Solo.Toolbox.Extensions;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;

namespace Demands.Services;
public partial class DocumentMiscService 
{
	/// <summary>
	/// Maps each progress value to the ids of the holders at that stage. The same id can appear
	/// under both Completed and InProgress if it occurs in several slots.
	/// </summary>
	public virtual Dictionary<AcquaintanceProgress, HashSet<Guid>> GetAcquaintanceProgress(Document document)
	{
		var result = new Dictionary<AcquaintanceProgress, HashSet<Guid>>();

		foreach (var acquaintanceSlot in document.Acquaintance)
		{
			var parentSlot = acquaintanceSlot.ParentSlot;
			// Child slots take their progress from their parent slot; a child whose parent yields
			// no value is skipped entirely.
			var acquaintanceProgress = parentSlot?.GetAcquaintanceProgress(); 

			if (acquaintanceProgress.HasValue)
			{
				var holders = result.GetOrAdd(acquaintanceProgress.Value, x => new HashSet<Guid>());
				acquaintanceSlot.GetListeners().ForEach(x => holders.Add(x.Id));
			}
		}

		// Top-level slots are grouped by sender. One unsigned slot in a group is enough to list
		// that sender as InProgress; for example, two signed slots and one unsigned slot give
		// InProgress.
		foreach (var group in document.Acquaintance
		                              .Where(x => x.ParentSlot == null)
		                              .GroupBy(x => x.Sender))
		{
			var acquaintanceProgress = group.All(x => x.Signature != null) ? AcquaintanceProgress.Completed : AcquaintanceProgress.InProgress;
			result.GetOrAdd(acquaintanceProgress, x => new HashSet<Guid>())
			      .Add(group.Key.Id);
		}

		return result;
	}

	/// <summary>
	/// Returns a list, not a set, so a granter who delegated several slots appears once per
	/// delegation.
	/// </summary>
	public virtual List<Holder> GetOnSignDelegatedListHolders(Document document)
	{
		var holders = new List<Holder>();

		if (document.State == DocumentState.OnSign)
		{
			document.StartedApprovement().ForEach(x =>
			{
				x.Delegations.ForEach(d =>
				{
					holders.Add(d.Granter.AsHolder());
				});
			});
		}

		// Verification granters are collected in more states than approval granters, which only
		// count while the document is OnSign.
		if (document.State.In(DocumentState.OnSign, DocumentState.Created, DocumentState.ReadyForRegistration))
		{
			document.StartedOrPendingVerification().ForEach(x =>
			{
				x.Delegations.ForEach(d =>
				{
					holders.Add(d.Granter.AsHolder());
				});
			});
		}

		return holders;
	}

	/// <summary>
	/// Besides the chosen profile, returns the reasons gathered while profiles were filtered out,
	/// plus a note when only an assistant's profile would have access. The profile can be null when
	/// nothing matches.
	/// </summary>
	public (Profile profile, IReadOnlyCollection<string> reasons) GetProfile(Document demand, IEnumerable<Profile> userProfiles, IOrgRelationService relationService, ISubstitutionService substitutionService)
	{
		var errors = new List<string>();

		// Only classified documents restrict substitution and assistance profiles. The errors list
		// and a message are handed to FilterWithReason for each of the two rules.
		if (demand.SecurityClassification != default)
		{
			userProfiles = userProfiles
				.FilterWithReason(x => x.Type != ProfileType.Substitution || IsSecuritySubstitutionOrNotRestricted(x), errors,
					"Нет доступа к конфиденциальным документам замещаемого")
				.FilterWithReason(x => x.Type != ProfileType.Assistance || IsSecurityAssistantOrNotRestricted(x), errors,
					"Доступ ассистента к конфиденциальным документам запрещен в настройках ассистирования");
		}

		// false sorts before true, so non-personal profiles come first. Within that order, enabled
		// profiles, main appointments and the latest appointment start come first.
		var orderedProfiles = userProfiles.OrderBy(x => x.Type == ProfileType.Personal)
			.ThenByDescending(x => x.IsEnabled)
			.ThenByDescending(x => x.Appointment.IsMain)
			.ThenByDescending(x => x.Appointment.From)
			.ToList();

		var profile = SelectProfile(demand, orderedProfiles);

		if (profile == null)
		{
			// This fallback takes the first ordered profile whose view scope holds the author, any
			// approvement owner or any under-control holder.
			var underControlHolders = GetUnderControlHolders(demand).ToHashSet();
			foreach (var p in orderedProfiles)
			{
				var scope = ProfileContexts.For(p).ViewDemandScope;

				if (scope.Contains(demand.AuthorProfile.Employee.Id))
				{
					profile = p;
					break;
				}

				if (demand.Approvement.Select(x => x.Owner.Id).Intersect(scope).Any())
				{
					profile = p;
					break;
				}

				if (scope.Intersect(underControlHolders).Any())
				{
					profile = p;
					break;
				}
			}
		}

		if (profile != null)
		{
			return (profile, errors);
		}
		
		// Last resort is the first ordered profile whose own holders overlap the document's
		// holders.
		var documentHolders = demand.GetHolders().Select(x => x.Id)
			.ToHashSet();

		profile = orderedProfiles.FirstOrDefault(x => x.GetHolders().Intersect(documentHolders).Any());

		if (profile == null)
		{
			HandleAssistantProxy();
		}

		return (profile, errors);

		// Other profile types pass unconditionally; these checks apply only to substitution and
		// assistance profiles.
		bool IsSecuritySubstitutionOrNotRestricted(Profile x) => x.Type != ProfileType.Substitution || CheckSubstitutionAccessSecDocs(x);
		bool IsSecurityAssistantOrNotRestricted(Profile x) => x.Type != ProfileType.Assistance || CheckAssistantAccessSecDocs(x);

		bool CheckAssistantAccessSecDocs(Profile profile)
		{
			if (profile.Type != ProfileType.Assistance)
			{
				return false;
			}

			// True only when the relation returned for this principal is non-null and allows
			// access to classified documents.
			return relationService.GetActualAssistantRelations(profile.Appointment)
				.SingleWhenOnly(x => x.Principle == profile.RealEmployee)?.CanAccessSecurityClassificationDocuments == true;
		}

		bool CheckSubstitutionAccessSecDocs(Profile profile)
		{
			if (profile.Type != ProfileType.Substitution)
			{
				return false;
			}

			// Looks at substitutions valid on today's date for this appointment. Any one of them
			// held by this real employee that grants classified access is enough.
			return substitutionService.GetFor(profile.Appointment, SystemTime.Now.ToDateOnly())
				.Where(x => x.Substitute == profile.RealEmployee)
				.Any(x => x.CanAccessSecurityClassificationDocuments);
		}

		// Walks the unordered, filtered profiles. It stops at the first assistant relation whose
		// employee's profile passes the document's access check; a LackPermissionException just
		// moves on to the next profile. It only adds a note and never sets the returned profile.
		void HandleAssistantProxy()
		{
			foreach (var profile in userProfiles)
			{
				var relation = relationService.GetActualAssistantRelations(profile.RealEmployee)
					.SingleWhenOnly(x => x.Principle == profile.RealEmployee);

				if (relation is {})
				{
					var appointment = relation.Appointment;

					try
					{
						var assistantProfile = demand.GetProfileAndEnsureAccess(appointment.Employee);
						errors.Add($"Документ доступен через профиль ассистента ({assistantProfile.Employee.GetFullName()})");
						break;
					}
					catch (LackPermissionException)
					{
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Both Union calls remove repeats, so each holder id appears once in the result.
	/// </summary>
	public List<Guid> GetUnderControlHolders(Document document)
	{
		return GetInProgressImplementationDelegationsUnderControl(document)
			.Union(GetCompletedImplementationDelegationsUnderControl(document))
			.SelectMany(x => x.holders)
			.Union(
				GetInProgressImplementationSlotsUnderControl(document)
					.Union(GetCompletedImplementationSlotsUnderControl(document))
					.SelectMany(x => x.holders)
			)
			.ToList();
	}

	/// <summary>
	/// Only for documents OnSign or Created. A delegation must itself be in verification or
	/// implementation, and so must its slot.
	/// </summary>
	public IEnumerable<(ImplementationDelegation delegation, List<Guid> holders)> GetInProgressImplementationDelegationsUnderControl(Document document)
	{
		if (document.State.NotIn(DocumentState.OnSign, DocumentState.Created))
		{
			return [];
		}

		var progressStates = new[] {ImplementationState.Verification, ImplementationState.OnImplementation};

		return GetDelegationsUnderControl(document, progressStates)
			.Where(x => x.delegation.Slot.ImplementationState.In(progressStates));
	}

	/// <summary>
	/// Applies to OnSign, Created and Execution documents. Here only the delegation's own state is
	/// checked, not its slot's.
	/// </summary>
	public IEnumerable<(ImplementationDelegation delegation, List<Guid> holders)> GetCompletedImplementationDelegationsUnderControl(Document document)
	{
		if (document.State.NotIn(DocumentState.OnSign, DocumentState.Created, DocumentState.Execution))
		{
			return [];
		}

		return GetDelegationsUnderControl(document, [ImplementationState.Implemented, ImplementationState.AcquittedWithObservations]);
	}

	public IEnumerable<(ImplementationSlot slot, List<Guid> holders)> GetInProgressImplementationSlotsUnderControl(Document document)
	{
		return GetImplementationSlotsUnderControl(document, false);
	}

	public IEnumerable<(ImplementationSlot slot, List<Guid> holders)> GetCompletedImplementationSlotsUnderControl(Document document)
	{
		return GetImplementationSlotsUnderControl(document, true);
	}

	/// <summary>
	/// A delegation is kept only if it is assigned to an appointment, has a deadline from itself,
	/// its slot or the document, and is in one of the given states.
	/// </summary>
	private IEnumerable<(ImplementationDelegation delegation, List<Guid> holders)> GetDelegationsUnderControl(Document document, ImplementationState[] implementationStates)
	{
		var delegations = document.Implementation
			.SelectMany(x => x.Delegations)
			.ToList();

		// The walk starts from root delegations, those with no granter.
		var workDelegations = delegations
			.Where(x => x.GranterDelegation == null)
			.ToList();

		var result = new List<ImplementationDelegation>();

		while (workDelegations.Any())
		{
			workDelegations
				.Where(x => x.IsAssignedToAppointment())
				.Where(x => GetUnderControlDeadline(x).HasValue)
				.Where(x => x.ImplementationState.In(implementationStates))
				.ForEach(x => result.Add(x));
			
			// Each pass removes one tree level and moves on to the delegations granted by the
			// level just handled. A delegation whose granter is not in the document's delegations
			// is never reached, and the walk ends when a level is empty.
			delegations.RemoveRange(workDelegations);
			workDelegations = delegations.Where(x => workDelegations.Contains(x.GranterDelegation)).ToList();
		}

		// Holder ids are resolved only for the delegations that were kept.
		return result.Select(x => (delegation: x, holders: HolderIds(x)));
		
		// Picks the controller of a delegation. A root delegation is controlled by its slot owner.
		// Otherwise control goes to the granter if it is assigned to an appointment, else to the
		// granter's own granter, looking at most two levels up.
		List<Guid> HolderIds(ImplementationDelegation delegation)
		{
			if (delegation.GranterDelegation == null)
			{
				return [delegation.Slot.Owner.Id];
			}

			// Example: root A is assigned, B was granted by A and is not assigned, C was granted
			// by B. For C this picks A, so the holder is A's signer.
			var assignedDelegation = delegation.GranterDelegation.IsAssignedToAppointment()
				? delegation.GranterDelegation
				: delegation.GranterDelegation.GranterDelegation;

			if (assignedDelegation == null)
			{
				return [delegation.Slot.Owner.Id];
			}

			return [assignedDelegation.Signer.Id];

		}
	}

	/// <summary>
	/// The first non-null of delegation, slot and document deadline.
	/// </summary>
	public DateTime? GetUnderControlDeadline(ImplementationDelegation delegation)
	{
		return delegation.Deadline ?? delegation.Slot.Deadline ?? delegation.Slot.Document.Deadline;
	}
	
	public DateTime? GetUnderControlDeadline(ImplementationSlot slot)
	{
		return slot.Deadline ?? slot.Document.Deadline;
	}

	/// <summary>
	/// The flag chooses verified slots (true) or unverified ones (false). Unlike the delegation
	/// queries, the document state is not checked here.
	/// </summary>
	private IEnumerable<(ImplementationSlot slot, List<Guid> holders)> GetImplementationSlotsUnderControl(Document document, bool isImplementationCompleted)
	{
		var inProgressSlots = document.Implementation
			.Where(x => isImplementationCompleted ? x.IsVerified() : !x.IsVerified())
			.Select(x => (slot: x, holders: HolderIds(x)))
			.ToList();

		return inProgressSlots;

		List<Guid> HolderIds(ImplementationSlot slot)
		{
			// Holders are the owners of control entries for the slot's task, together with the
			// members of verifications for this slot, with repeats removed.
			return document.ImplementationControl.Where(x => x.ImplementationTask == slot.Task).Select(x => x.Owner.Id)
				.Union(document.Verification.Where(x => x.ImplementationSlot == slot)
				                .SelectMany(x => x.GetMembers().Select(m => m.Id)))
				.ToList();
		}
	}
}

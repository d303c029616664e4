using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Solo.Toolbox.Extensions;

namespace Demands.Services.Extensions;
public static class DocumentDeadlineExtensions
{
	/// <summary>
	/// Returns map storing deadline as key and list of holders to whom the deadline is assigned to as value. Map is able to hold multiple holders with same deadline.
	/// </summary>
	public static Dictionary<DateTime, HashSet<Guid>> GetDeadlinesHolders(this Document document)
	{
		var deadlinesHoldersMap = new Dictionary<DateTime, HashSet<Guid>>();

		if (!document.State.In([DocumentState.Approvement, DocumentState.PendingElectronicArchivation]))
		{
			return deadlinesHoldersMap;
		}

		//id signatāra, kam piešķirts termiņš
		//map implementation, map approvement, map preapprovement
		//termiņš redz dokumenta autors un implementācijas termiņa vadītāji
		//termiņš redz visi akceptējošie un visi apstiprinātājie
		//termiņš redz visi iepriekšēji akceptējošie un visi iepriekšēji apstiprinātājie
		if (document.Deadline.HasValue)
		{
			// Deadlines are keyed by the exact DateTime, so two deadlines on the same day with
			// different times get separate entries.
			var holders = deadlinesHoldersMap.GetOrAdd(document.Deadline.Value, id => []);

			//author and approvements part holders are deadline viewers
			holders.Add(document.AuthorProfile.Appointment.Id);
			// Union removes repeated appointments; the HashSet also absorbs overlaps with the
			// author or with slot holders added below.
			document.StartedApprovement().SelectMany(x => x.GetMembers())
				.Union(document.StartedApprovement().SelectMany(x => x.StartedPreapprovement()).Select(x => x.Owner))
				.ForEach(x =>
				{
					holders.Add(x.Id);
				});
		}

		//deadline viewers are those which are pending/starting impl slot holders or has pending/starting subadmin
		document.PendingAndStartedImplementation().Select(x => document.GetDeadlinesHolders(x))
			.ForEach(x =>
			{
				foreach (var eachslot in x)
				{
					deadlinesHoldersMap.GetOrAdd(eachslot.Key, id => []).AddRange(eachslot.Value);
				}
			});

		return deadlinesHoldersMap;
	}

	/// <summary>
	/// Returns map storing deadline postponement status as key and list of holders to whom the deadline is assigned to as value. Map is able to hold multiple holders with same deadline postponement status.
	/// </summary>
	public static Dictionary<DeadlinePostponementState, HashSet<Guid>> GetDeadlinePostponementHolders(this Document document)
	{
		var deadlinePostponementMap = new Dictionary<DeadlinePostponementState, HashSet<Guid>>();

		// Only pending or started slots with a postponement request contribute; the result is
		// empty when none exist, whatever the document state.
		document.PendingAndStartedImplementation().Where(x => x.DeadlinePostponement is not null)
			.ForEach(x =>
			{
				deadlinePostponementMap.GetOrAdd(x.DeadlinePostponement.State, id => []).AddRange(x.DeadlinePostponement.GetMembers().Select(y => y.Id).ToList());
			});

		return deadlinePostponementMap;
	}

	/// <summary>
	/// Returns map storing predeadline as key and list of holders to whom the deadline is assigned to as value.Map is able to hold multiple holders with same deadline.
	/// </summary>
	public static Dictionary<DateTime, HashSet<Guid>> GetPredeadlinesHolders(this Document document)
	{
		var predeadlinesHoldersMap = new Dictionary<DateTime, HashSet<Guid>>();

		// Holders whose deadlines fall on different dates but map to the same predeadline date are
		// merged under one key.
		foreach (var each in document.GetDeadlinesHolders())
		{
			var predeadline = document.Type.GetPredeadline(each.Key);
			predeadlinesHoldersMap.GetOrAdd(predeadline, x => []).AddRange(each.Value);
		}

		return predeadlinesHoldersMap;
	}

	/// <summary>
	/// Returns map storing deadline as key and list of holders to whom the deadline is assigned to as value of specified implementation slot
	/// </summary>
	public static Dictionary<DateTime, HashSet<Guid>> GetDeadlinesHolders(this Document document, ImplementationSlot slot, bool includeDelegated = true)
	{
		var deadlinesHoldersMap = new Dictionary<DateTime, HashSet<Guid>>();

		if (!document.State.In([DocumentState.Approvement, DocumentState.PendingElectronicArchivation]))
		{
			return deadlinesHoldersMap;
		}

		// Finished or not yet started slots bind no one, so their deadlines and delegations are
		// ignored.
		if (!slot.IsPendingOrStarted())
		{
			return deadlinesHoldersMap;
		}

		//holders for impl slot deadline
		if (slot.Deadline.HasValue)
		{
			var holders = deadlinesHoldersMap.GetOrAdd(slot.Deadline.Value, id => []);
			slot.GetMembers().ForEach(x =>
			{
				holders.Add(x.Id);
			});
		}

		//holders for each delegation deadline individually
		slot.Delegations
			.Where(x => x.IsPendingOrStarted())
			.Where(x => x.Deadline.HasValue)
			.ForEach(x =>
			{
				// The key is added even when includeDelegated is false, so the date stays in the
				// map with at least the assignee.
				var holders = deadlinesHoldersMap.GetOrAdd(x.Deadline.Value, _ => []);

				// With includeDelegated false the granter is left out, so only the assignee is
				// checked against this delegation's deadline.
				if (includeDelegated)
				{
					//delegation granter who set the deadline
					holders.Add(x.Granter.Id);
				}

				//delegation assignee to whom the deadline is applicable
				if (x.IsAssignedToAppointment())
				{
					holders.Add(x.Signer.Id);
				}
				else if (x.IsAssignedToOrgUnit())
				{
					holders.Add(x.SignerOrgUnit.Id);
				}
				else if (x.IsAssignedToOrgGroup())
				{
					holders.Add(x.SignerOrgGroup.Id);
				}
				else
				{
					// Any pending or started dated delegation with no appointment, org unit or org
					// group assignee makes the whole map fail, so callers of the expiry checks get
					// the exception too.
					throw new InvalidOperationException("Deadline holder must be an appointment, orgUnit or orgGroup");
				}
			});

		return deadlinesHoldersMap;
	}

	public static bool IsDeadlineExpired(this Document document, ImplementationSlot slot, Appointment member, bool includeDelegated = true)
	{
		var memberHolders = member.GetHolders();

		// A member may hold several deadlines in one slot (slot deadline plus delegation
		// deadlines); only the earliest one decides expiry, so one overdue delegation marks the
		// member overdue even if the slot deadline is later.
		var deadline = document.GetDeadlinesHolders(slot, includeDelegated)
			.Where(x => memberHolders.Overlaps(x.Value))
			.Select(x => x.Key)
			.OrderBy(x => x)
			.ToList();

		// Returns false when the member holds no deadline in this slot, including when the slot is
		// not pending or started or the document is outside Approvement and
		// PendingElectronicArchivation.
		return deadline.Any() && deadline.First().IsDeadlineExpired();
	}

	public static bool IsPredeadlineExpired(this Document document, ImplementationSlot slot, Appointment member, bool includeDelegated = true)
	{
		var memberHolders = member.GetHolders();

		var deadline = document.GetDeadlinesHolders(slot, includeDelegated)
			.Where(x => memberHolders.Overlaps(x.Value))
			.Select(x => x.Key)
			.OrderBy(x => x)
			.ToList();

		return deadline.Any() && deadline.First().IsPredeadlineExpired(document);
	}

	public static bool IsDeadlineExpired(this Document self, Appointment member)
	{
		var memberHolders = member.GetHolders();

		var deadline = self.GetDeadlinesHolders()
			.Where(x => memberHolders.Overlaps(x.Value))
			.Select(x => x.Key)
			.OrderBy(x => x)
			.ToList();

		return deadline.Any() && deadline.First().IsDeadlineExpired();
	}

	public static bool IsPredeadlineExpired(this Document self, Appointment member)
	{
		var memberHolders = member.GetHolders();

		var deadline = self.GetDeadlinesHolders()
			.Where(x => memberHolders.Overlaps(x.Value))
			.Select(x => x.Key)
			.OrderBy(x => x)
			.ToList();

		return deadline.Any() && deadline.First().IsPredeadlineExpired(self);
	}

	public static bool IsDeadlineExpired(this Document self)
	{
		return self.State.In([DocumentState.Approvement, DocumentState.PendingElectronicArchivation])
		       && (self.Deadline is not null && self.Deadline.Value.IsDeadlineExpired());
	}

	public static bool IsPredeadlineExpired(this Document self)
	{
		return self.State.In([DocumentState.Approvement, DocumentState.PendingElectronicArchivation])
		       && (self.Deadline is not null && self.Deadline.Value.IsPredeadlineExpired(self));
	}

	public static bool IsDeadlineExpired(this DocumentListItem self)
	{
		return self.State.In([DocumentState.Approvement, DocumentState.PendingElectronicArchivation])
		       && (self.Deadline is not null && self.Deadline.Value.IsDeadlineExpired());
	}

	public static bool IsPredeadlineExpired(this DocumentListItem self)
	{
		return self.State.In([DocumentState.Approvement, DocumentState.PendingElectronicArchivation])
		       && (self.Deadline is not null && self.Deadline.Value.IsPredeadlineExpired(self.Type));
	}

	public static bool IsDeadlineExpired(this TaskListItem self)
	{
		return self.ImplementationState.In([ImplementationState.Started, ImplementationState.Pending])
				&& (self.Deadline is not null && self.Deadline.Value.IsDeadlineExpired());
	}

	public static bool IsPredeadlineExpired(this TaskListItem self)
	{
		// Unlike the other overloads, this uses the stored Predeadline date rather than deriving
		// it from the document type offset; true only on days from the day after the predeadline
		// up to and including the deadline day.
		return self.ImplementationState.In([ImplementationState.Started, ImplementationState.Pending]) && self.Deadline is not null && self.Predeadline is not null
			   && self.Deadline.Value.Date >= SystemTime.Today && self.Predeadline.Value.Date < SystemTime.Today;
	}

	/// <summary>
	/// Predeadline is DocumentType.PredeadlineOffset away from Deadline
	/// </summary>
	public static DateTime CalculatePredeadline(this Document document, DateTime deadline)
	{
		// Time of day is dropped before subtracting, e.g. a deadline of 10 March 15:30 with a
		// 3-day offset gives 7 March 00:00.
		return deadline.Date.Add(-document.Type.PredeadlineOffset);
	}

	private static bool IsDeadlineExpired(this DateTime deadline)
	{
		// Compares dates only, so a deadline counts as expired only from the following day, not on
		// its own day.
		return deadline.Date < SystemTime.Today;
	}

	private static bool IsPredeadlineExpired(this DateTime deadline, Document document)
	{
		return IsPredeadlineExpired(deadline, document.Type);
	}

	private static bool IsPredeadlineExpired(this DateTime deadline, DocumentType documentType)
	{
		// Predeadline counts as passed only while the deadline itself has not: once the deadline
		// day is over, IsDeadlineExpired reports it and this returns false, so both flags are
		// never true together for the same date.
		return deadline.Date >= SystemTime.Today && documentType.GetPredeadline(deadline) < SystemTime.Today;
	}

	/// <summary>
	/// Predeadline is DocumentType.PredeadlineOffset away from Deadline
	/// </summary>
	private static DateTime GetPredeadline(this DocumentType documentType, DateTime deadline)
	{
		return deadline.Date.Add(-documentType.PredeadlineOffset);
	}
}

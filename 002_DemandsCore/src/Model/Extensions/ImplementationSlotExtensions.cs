/*
 * Extension methods that read and change an implementation slot: its members, its delegation tree,
 * its progress and the slots that follow it in the document. Delegations form a tree inside the
 * slot. Roots have a null GranterDelegation, and children are reached through
 * GetChildrenDelegations. GetEndResponsibles and GetEndResponsiblesOrgUnits filter
 * GetEndResponsiblesDelegations, which in turn draws on StartedDelegations. Start moves a slot
 * into Started, Reset clears its signature, delegations and verification records, and
 * EndDelegationImplementation copies the slot's state onto its delegations. Following slots are
 * found by scanning the document's Implementation list for slots whose PreviousSlots contain this
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Common;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Extensions;

public static class ImplementationSlotExtensions
{
    /// <summary>
    /// Проверяет, является ли слот проверенным
    /// </summary>
    public static bool IsVerified(this ImplementationSlot self)
    {
        // A slot is verified only in a final state, Implemented or Refused, with every
        // verification record pointing at it Verified. With no such records All returns true, so a
        // finished slot without verifiers counts as verified.
        return self.ImplementationState.In(ImplementationState.Implemented, ImplementationState.Refused) &&
               self.Document.Verification
                   .Where(x => x.ImplementationSlot == self)
                   .All(x => x.VerificationState == VerificationState.Verified);
    }

    public static VerificationSlot GetVerificationSlot(this ImplementationSlot self)
    {
        var doc = self.Document;
        if (doc == null) 
            return null;
        // Picks the record with the highest VerificationState value. Ties go to the earliest
        // signature time, and unsigned records come first because a null time sorts lowest in
        // ascending order. Returns null when the slot has no document or no records.
        return doc.Verification.Where(x => x.ImplementationSlot == self)
            .OrderByDescending(x => x.VerificationState)
            .ThenBy(x => x.Signature?.Time)
            .FirstOrDefault();
    }

    /// <summary>
    /// Проверяет возможно ли автоматически выполнить слот
    /// </summary>
    public static bool IsReadyToAutoImplement(this ImplementationSlot self)
    {
        var delegations = self.GetRootDelegations();
        // Needs AutoImplement and every root delegation Implemented. A slot with no delegations at
        // all passes the second check.
        return self.AutoImplement &&
               delegations.All(x => x.ImplementationState == ImplementationState.Implemented);
    }

    public static bool IsPendingOrStarted(this ImplementationSlot self)
    {
        return self.ImplementationState.In(ImplementationState.Pending, ImplementationState.Started);
    }

    /// <summary>
    /// Завершает исполнение поручений исполнителя
    /// </summary>
    public static void EndDelegationImplementation(this ImplementationSlot self)
    {
        // Copies the slot's current state onto each delegation, so set the slot's
        // ImplementationState to its final value before calling this.
        self.Delegations.ForEach(x => x.ImplementationState = self.ImplementationState);
    }

    public static List<Appointment> GetResponsibles(this ImplementationSlot self)
    {
        // Owner comes first, followed by appointment signers of started delegations. Duplicates
        // are kept, so an appointment holding two started delegations appears twice.
        var result = new List<Appointment>() { self.Owner };
        self.StartedDelegations().Where(x => x.IsAssignedToAppointment())
            .Select(x => x.Signer)
            .ForEach(result.Add);
        return result;
    }

    public static List<Appointment> GetEndResponsibles(this ImplementationSlot self, bool startedOnly = true)
    {
        var delegations = self.GetEndResponsiblesDelegations(startedOnly);
        if (delegations.Any())
        {
            // Signers of delegations assigned to org units are dropped, so this can return an
            // empty list even though some delegations can end.
            return delegations.Where(x => x.IsAssignedToAppointment())
                .Select(x => x.Signer).ToList();
        }

        // The owner is the fallback only when no delegation, in any state, could end. For example,
        // a single Pending delegation with no children gives an empty started query but a
        // non-empty full query, so the result is empty. A signed slot makes both queries empty and
        // returns the owner.
        if (startedOnly && self.GetEndResponsiblesDelegations(false).Any())
            return new List<Appointment>();

        return new List<Appointment>() { self.Owner };
    }

    public static List<OrgUnit> GetEndResponsiblesOrgUnits(this ImplementationSlot self, bool startedOnly = true)
    {
        var delegations = self.GetEndResponsiblesDelegations(startedOnly);
        if (delegations.Any())
        {
            return delegations.Where(x => x.IsAssignedToOrgUnit())
                .Select(x => x.SignerOrgUnit).ToList();
        }

        // Unlike GetEndResponsibles there is no owner fallback, since the owner is an appointment
        // and not an org unit.
        return new List<OrgUnit>();
    }

    /// <summary>
    /// Исполнители, которые могут закончить исполнение
    /// </summary>
    public static List<Appointment> GetImplementors(this ImplementationSlot self)
    {
        var implementors = new List<Appointment>() { self.Owner };
        // Counts only delegations past NotStarted and Pending (for example Started, Implemented or
        // Refused) that are assigned to an appointment and carry AllowImplement.
        self.Delegations
            .Where(x => x.ImplementationState.NotIn(ImplementationState.NotStarted, ImplementationState.Pending))
            .Where(x => x.IsAssignedToAppointment())
            .Where(x => x.AllowImplement)
            .ForEach(x => implementors.Add(x.Signer));
        return implementors;
    }

    public static bool HasMember(this ImplementationSlot self, Appointment appointment)
    {
        return self.GetMembers().Contains(appointment);
    }

    /// <summary>
    /// Все исполнители
    /// </summary>
    public static List<Appointment> GetMembers(this ImplementationSlot self)
    {
        // Includes the owner and every appointment signer regardless of delegation state, with
        // duplicates kept.
        var members = new List<Appointment> { self.Owner };
        self.Delegations.Where(x => x.IsAssignedToAppointment())
            .ForEach(x => members.Add(x.Signer));
        return members;
    }

    public static List<Entity> GetMembersIncludingOrgUnits(this ImplementationSlot self)
    {
        var members = new List<Entity> { self.Owner };
        self.Delegations.Where(x => x.IsAssignedToAppointment() || x.IsAssignedToOrgUnit())
            .Select(x => x.IsAssignedToAppointment() ? (Entity)x.Signer : x.SignerOrgUnit)
            .ForEach(x => members.Add(x));
        return members;
    }

    /// <summary>
    /// Все поручения исполнителя
    /// </summary>
    public static List<ImplementationDelegation> GetDelegations(this ImplementationSlot self, Appointment signer)
    {
        return self.Delegations.Where(x => x.Signer == signer).ToList();
    }

    /// <summary>
    /// Поручения, которые можно передать другому исполнителю
    /// </summary>
    public static List<ImplementationDelegation> GetGrantedDelegations(this ImplementationSlot self, Appointment granter)
    {
        var result = new List<ImplementationDelegation>();
        // The owner may pass on root delegations. Any appointment, the owner included, may also
        // pass on delegations granted from ones it holds.
        if (self.Owner == granter)
        {
            result.AddRange(self.GetRootDelegations());
        }
        

        var delegations = self.GetDelegations(granter);
        if (delegations.Any())
            self.Delegations.Where(x => delegations.Contains(x.GranterDelegation))
                .ForEach(result.Add);

        return result;
    }

    /// <summary>
    /// Поручения, которые можно закончить исполнение
    /// </summary>
    /// <param name="startedOnly">Учитывать начавшие исполнение или все</param>
    public static List<ImplementationDelegation> GetEndResponsiblesDelegations(this ImplementationSlot self, bool startedOnly = true)
    {
        // A signed slot has nothing left to end.
        if (self.IsSigned())
            return new List<ImplementationDelegation>();

        return (startedOnly ? self.StartedDelegations() : self.Delegations)
            .Where(x => x.GetChildrenDelegations().All(d => d.IsReadyForImplement())).ToList();
    }

    public static List<ImplementationDelegation> GetRootDelegations(this ImplementationSlot self)
    {
        return self.Delegations.Where(x => x.GranterDelegation == null).ToList();
    }

    public static void Start(this ImplementationSlot self)
    {
        // Only NotStarted or Pending slots can start. Started, Implemented and other states throw.
        if (!self.ImplementationState.In(ImplementationState.NotStarted, ImplementationState.Pending))
            throw new InvalidOperationException($"Нельзя активировать слот исполнения в состоянии {self.ImplementationState}");
        self.ImplementationState = ImplementationState.Started;
        self.StartDate = SystemTime.Now;
    }

    /// <summary>
    /// With notStarted false the slot stays Started (its work is redone), otherwise it goes back
    /// to NotStarted. includeImplementors false keeps the executors, as preserveDelegations does.
    /// </summary>
    public static void Reset(this ImplementationSlot self, bool preserveDelegations = false, bool notStarted = true, bool includeImplementors = true)
    {
        // Example: Reset(false, true, false) keeps the delegations but resets each one to
        // NotStarted with no signature.
        preserveDelegations |= !includeImplementors;
        self.ImplementationState = notStarted ? ImplementationState.NotStarted : ImplementationState.Started;
        self.Signature = null;
        if (preserveDelegations)
        {
            self.Delegations.ForEach(x =>
            {
                x.ImplementationState = ImplementationState.NotStarted;
                x.Signature = null;
            });
        }
        else
        {
            // Without preservation, every delegation is removed from the slot.
            self.Delegations.Clear();
        }

        // Verification records tied to this slot are reset as well, so IsVerified cannot stay true
        // after a reset.
        self.Document.Verification.Where(x => x.ImplementationSlot == self)
            .ForEach(x => x.Reset());
    }

    public static List<ImplementationDelegation> StartedDelegations(this ImplementationSlot self)
    {
        // Delegations already ready for implement are excluded, so only work still in progress is
        // returned. The two methods below follow the same rule.
        return self.Delegations
            .Where(x => x.ImplementationState == ImplementationState.Started)
            .Where(x => !x.IsReadyForImplement()).ToList();
    }

    public static List<ImplementationDelegation> PendingDelegations(this ImplementationSlot self)
    {
        return self.Delegations
            .Where(x => x.ImplementationState == ImplementationState.Pending)
            .Where(x => !x.IsReadyForImplement()).ToList();
    }

    public static List<ImplementationDelegation> PendingAndStartedDelegations(this ImplementationSlot self)
    {
        return self.Delegations
            .Where(x => x.ImplementationState.In(ImplementationState.Pending, ImplementationState.Started))
            .Where(x => !x.IsReadyForImplement()).ToList();
    }

    public static ImplementationProgress? GetImplementationProgress(this ImplementationSlot self, Appointment appointment)
    {
        // A signed slot gives null. The owner sees progress over root delegations, and another
        // appointment sees progress over the children of its first appointment-assigned
        // delegation. A non-member gets null.
        if (self.IsSigned())
            return null;

        if (self.Owner == appointment)
            return GetImplementationProgress(self.GetRootDelegations());
        var delegations = self.Delegations.Where(x => x.IsAssignedToAppointment())
            .FirstOrDefault(x => x.Signer == appointment);
        if (delegations == null)
            return null;
        return GetImplementationProgress(delegations.GetChildrenDelegations());
    }

    /// <summary>
    /// Определяет прогресс исполнения
    /// </summary>
    private static ImplementationProgress? GetImplementationProgress(ICollection<ImplementationDelegation> delegations)
    {
        // Checks run in order, and the first match wins. No delegations gives null. All NotStarted
        // or Pending gives NotStarted. All signed gives Implemented, Refused or
        // ImplementedAndRefused, and anything else gives Implementing. Example: one signed
        // Implemented delegation and one unsigned Started delegation gives Implementing.
        if (delegations.IsEmpty())
            return null;
        if (delegations.All(x => x.ImplementationState.In(ImplementationState.NotStarted,
                ImplementationState.Pending)))
            return ImplementationProgress.NotStarted;
        if (delegations.All(x => x.Signature != null))
        {
            if (delegations.All(x => x.ImplementationState == ImplementationState.Implemented))
                return ImplementationProgress.Implemented;
            if (delegations.All(x => x.ImplementationState == ImplementationState.Refused))
                return ImplementationProgress.Refused;
            return ImplementationProgress.ImplementedAndRefused;
        }

        return ImplementationProgress.Implementing;
    }

    public static List<ImplementationSlot> GetNextSlots(this ImplementationSlot slot)
    {
        // Scans every slot in the document, so the cost grows with the number of slots.
        return slot.Document.Implementation.Where(x => x.PreviousSlots.Any(s => s == slot)).ToList();
    }

    public static List<ImplementationSlot> GetAllNextSlots(this ImplementationSlot slot)
    {
        var result = GetNextSlots(slot);
        var nextSlots = result.ToList();
        // Breadth-first: each round replaces the frontier with its following slots and appends
        // them to the result. Results are not deduplicated, so a slot reachable by two paths
        // appears once per path.
        while (nextSlots.Any())
        {
            nextSlots = nextSlots.SelectMany(x => GetNextSlots(x)).ToList();
            result.AddRange(nextSlots);
        }

        return result;
    }
}

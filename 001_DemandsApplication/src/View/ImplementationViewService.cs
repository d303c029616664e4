/*
 * Turns a document's implementation delegations and slots for a task into view DTOs, in a compact
 * form of appointments and org units and a detailed form of signature slot DTOs. Each public
 * method uses the first non-empty source in a fixed order of precedence. Both compact paths share
 * the private splitter that drops org-group delegations and separates appointment from org-unit
 * signers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Extensions;

namespace Demands.Application.View;

public class ImplementationViewService
{
    public (AppointmentViewDTO[] Appointments, OrgUnitViewDTO[] OrgUnits) GetCompactViewImplementors(
        Document document,
        ImplementationTask task,
        Profile profile)
    {
        // Direct task delegations win; only when there are none are the task's slots consulted.
        var delegations = document.GetImplementationTaskDelegations(task);
        if (delegations.Any())
        {
            return GetCompactViewImplementors(delegations);
        }
        var slots = document.GetImplementationTaskSlots(task);
        // Slot delegations granted to the profile's appointment come next.
        var slotsAssigned = slots.SelectMany(x => x.GetGrantedDelegations(profile.Appointment)).ToList();
        if (slotsAssigned.Any())
        {
            return GetCompactViewImplementors(slotsAssigned);
        }
        var slotEnds = slots.SelectMany(x => x.GetEndResponsiblesDelegations()).ToList();
        var (appointments, orgUnits) = GetCompactViewImplementors(slotEnds);
        var appointment = appointments.FirstOrDefault(x => x.Id == profile.Appointment.Id);
        // If the profile's appointment is not among the end responsibles, the slot owners are
        // shown instead; otherwise it is moved to the front.
        appointments = appointment is null
            ? slots.Select(x => x.Owner.ToViewDTO()).ToArray()
            : appointments.OrderByDescending(x => x == appointment).ToArray();
        var orgUnit = orgUnits.FirstOrDefault(x => profile.Appointment.IsInOrgUnit(x.Id));
        // Org units are kept only when one contains the profile's appointment, with that unit
        // first; otherwise none are returned.
        orgUnits = orgUnit is null
            ? Array.Empty<OrgUnitViewDTO>()
            : orgUnits.OrderByDescending(x => x == orgUnit).ToArray();
        return (appointments, orgUnits);
    }
    
    public SignatureSlotViewDTO[] GetDetailedViewImplementors(
        Document document,
        ImplementationTask task,
        Profile profile)
    {
        // Only delegations assigned to an appointment count here.
        var delegations = document.GetImplementationTaskDelegations(task).Where(x => x.IsAssignedToAppointment()).ToList();
        if (delegations.Any())
        {
            // Each delegation expands to its slot, its granter (may be null), itself and its end
            // responsibles; Union drops repeats and nulls are filtered out.
            return delegations.SelectMany(
                    x => new[]
                    {
                        x.Slot.ToSignatureSlotViewDTO(),
                        x.GranterDelegation?.ToSignatureSlotViewDTO(),
                        x.ToSignatureSlotViewDTO()
                    }.Union(
                        x.GetEndResponsiblesDelegations().Select(d => d.ToSignatureSlotViewDTO())))
                .Where(x => x is not null).ToArray();
        }
        var slots = document.GetImplementationTaskSlots(task);
        if (slots.Any())
        {
            return slots.SelectMany(GetDetailedViewImplementors).ToArray();
        }
        // As a last resort, every delegation in the document's implementation tied to this task is
        // listed.
        return document.Implementation.SelectMany(x => x.Delegations)
            .Where(x => x.Task == task)
            .Select(d => d.ToSignatureSlotViewDTO()).ToArray();
    }
    
    public SignatureSlotViewDTO[] GetDetailedViewImplementors(
        Document document,
        ImplementationSlot slot,
        Profile profile)
    {
        return GetDetailedViewImplementors(slot).ToArray();
    }

    /// <summary>
    /// The slot's own DTO is placed before those of its end-responsible delegations.
    /// </summary>
    private IEnumerable<SignatureSlotViewDTO> GetDetailedViewImplementors(ImplementationSlot slot)
    {
        return slot
            .GetEndResponsiblesDelegations()
            .Select(d => d.ToSignatureSlotViewDTO())
            .Prepend(slot.ToSignatureSlotViewDTO())
            .ToArray();
    }

    private (AppointmentViewDTO[] Appointments, OrgUnitViewDTO[] OrgUnits) GetCompactViewImplementors(
        IEnumerable<ImplementationDelegation> delegations)
    {
        // Org-group delegations are excluded, and Fork separates appointment delegations from the
        // rest, which are read through their signer org unit.
        var (appointmentDelegations, orgUnitDelegations) = delegations
            .Where(x => !x.IsAssignedToOrgGroup())
            .Fork(x => x.IsAssignedToAppointment());

        var appointments = appointmentDelegations.Select(x => x.Signer.ToViewDTO()).ToArray();
        var orgUnits = orgUnitDelegations.Select(x => x.SignerOrgUnit.ToViewDTO()).ToArray();
        return (appointments, orgUnits);
    }
}

using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Profiles;

namespace Demands.Services;

/// <summary>
/// Each scope takes the appointments that hold the role in the document and returns every profile
/// through which they are held (the appointment's own, its assistants', substitutes' and
/// successors'), each once. An org unit is held by its head (by its managers while it has none),
/// an org group by the appointments, employees and units of its composition.
/// </summary>
public class DocumentMembershipService(
    IProfileService profileService,
    IAppointmentService appointmentService,
    IOrgGroupService orgGroupService) : IDocumentMembershipService
{
    public List<Profile> GetDocumentAuthorScope(Document document)
    {
        if (document.AuthorProfile is null)
        {
            return [];
        }

        return Distinct(With(document.AuthorProfile.Appointment).Prepend(document.AuthorProfile));
    }

    /// <summary>
    /// The approvers of the document who are supervisors of its author.
    /// </summary>
    public List<Profile> GetDocumentAuthorSupervisorApproversScope(Document document)
    {
        if (document.AuthorProfile is null)
        {
            return [];
        }

        var supervisorIds = appointmentService.GetSupervisors(document.AuthorProfile.Appointment.Id).Select(x => x.Id).ToHashSet();
        return With(document.Approvement.Select(x => x.Owner).Where(x => x != null && supervisorIds.Contains(x.Id)));
    }

    /// <summary>
    /// Those who see the document's text once it leaves the draft: its author and the members of
    /// its approvement and preapprovement slots.
    /// </summary>
    public List<Profile> GetDocumentEditorScope(Document document)
    {
        var appointments = document.Approvement.SelectMany(x => x.GetMembers())
            .Concat(document.Approvement.SelectMany(x => x.Preapprovement).Select(x => x.Owner));
        return Distinct(GetDocumentAuthorScope(document).Concat(With(appointments)));
    }

    public List<Profile> GetDocumentControlScope(Document document) => With(document.Control.Select(x => x.Supervisor));

    public List<Profile> GetDocumentControlSeatScope(DocumentControlSeat? seat) => With(seat?.Supervisor);

    public List<Profile> GetImplementationControlScope(ImplementationControlSeat seat) => With(seat.Owner);

    public List<Profile> GetApprovementSlotMemberScope(ApprovementSlot slot) => With(slot.GetMembers());

    public List<Profile> GetApprovementSlotResponsibleScope(ApprovementSlot slot) => With(slot.GetResponsible());

    public List<Profile> GetApprovementDelegationSignerScope(ApprovementDelegation delegation) => With(delegation.Signer);

    public List<Profile> GetPreapprovementSlotOwnerScope(PreapprovementSlot slot) => With(slot.Owner);

    public List<Profile> GetPreapprovementSlotSenderScope(PreapprovementSlot slot) => With(slot.GetSenders());

    public List<Profile> GetEmpowermentSlotMemberScope(EmpowermentSlot slot) => With(slot.GetMembers());

    public List<Profile> GetEmpowermentSlotOwnerScope(EmpowermentSlot slot) => With(slot.Owner);

    public List<Profile> GetAcquiantanceSlotOwnerScope(AcquaintanceSlot slot) => With(slot.Owner);

    public List<Profile> GetAcquiantanceSlotSenderScope(AcquaintanceSlot slot) => With(slot.Sender);

    public List<Profile> GetAcquiantanceSlotListenerScope(AcquaintanceSlot slot) => With(slot.GetListeners());

    public List<Profile> GetImplementationSlotMemberScope(ImplementationSlot slot) => With(slot.GetMembers());

    public List<Profile> GetImplementationSlotOwnerScope(ImplementationSlot slot) => With(slot.Owner);

    public List<Profile> GetImplementationSlotResponsibleScope(ImplementationSlot slot) => With(slot.GetResponsibles());

    /// <summary>
    /// The heads of the units that the started delegations of the slot are assigned to.
    /// </summary>
    public List<Profile> GetImplementationSlotResponsibleOrgUnitScope(ImplementationSlot slot) =>
        Distinct(slot.StartedDelegations().Where(x => x.IsAssignedToOrgUnit()).SelectMany(x => OrgUnitScope(x.SignerOrgUnit!)));

    /// <summary>
    /// The owners of the slots that wait for this one: they gather the results of every addressee.
    /// </summary>
    public List<Profile> GetImplementationSlotMultiaddressSupervisorsScope(ImplementationSlot slot) =>
        With(slot.GetNextSlots().Select(x => x.Owner));

    public List<Profile> GetImplementationDelegationSignerScope(ImplementationDelegation delegation) => With(delegation.Signer);

    public List<Profile> GetImplementationDelegationSignerOrgUnitScope(ImplementationDelegation delegation) =>
        delegation.SignerOrgUnit is null ? [] : OrgUnitScope(delegation.SignerOrgUnit);

    public List<Profile> GetImplementationDelegationSignerOrgGroupScope(ImplementationDelegation delegation) =>
        delegation.SignerOrgGroup is null ? [] : OrgGroupScope(delegation.SignerOrgGroup);

    public List<Profile> GetImplementationDelegationSignerAppointmentOrOrgUnitScope(ImplementationDelegation delegation) =>
        delegation.IsAssignedToAppointment()
            ? GetImplementationDelegationSignerScope(delegation)
            : GetImplementationDelegationSignerOrgUnitScope(delegation);

    public List<Profile> GetVerificationSlotResponsibleScope(VerificationSlot slot) => With(slot.GetLastVerifier());

    /// <summary>
    /// The one who asked for the postponement and the one who decides on it.
    /// </summary>
    public List<Profile> GetDeadlinePostponementScope(DeadlinePostponement? postponement)
    {
        if (postponement is null)
        {
            return [];
        }

        return Distinct(With(postponement.DecisionMaker)
            .Concat(postponement.Initiator is null ? [] : With(postponement.Initiator.Appointment).Prepend(postponement.Initiator)));
    }

    /// <summary>
    /// An employee receives access through each of his active appointments, an org unit through its
    /// head.
    /// </summary>
    public List<Profile> GetAcessPermissionReceiverScope(DocumentAccessPermission permission) =>
        permission.ReceiverType == DocumentAccessPermissionReceiverType.Employee
            ? With(permission.ReceiverEmployee?.Appointments.Where(x => x.IsActive) ?? [])
            : permission.ReceiverOrgUnit is null ? [] : OrgUnitScope(permission.ReceiverOrgUnit);

    public List<Profile> GetProfilesWith(Appointment appointment) => profileService.GetProfilesWithMe(appointment);

    private List<Profile> With(Appointment? appointment) => appointment is null ? [] : profileService.GetProfilesWithMe(appointment);

    private List<Profile> With(IEnumerable<Appointment?> appointments) =>
        Distinct(appointments.Where(x => x != null).DistinctBy(x => x!.Id).SelectMany(x => profileService.GetProfilesWithMe(x!)));

    private List<Profile> OrgUnitScope(OrgUnit orgUnit) =>
        orgUnit.BossAppointment is { } boss ? With(boss) : With(appointmentService.GetManagers(orgUnit.Id));

    private List<Profile> OrgGroupScope(OrgGroup orgGroup)
    {
        var composition = orgGroupService.GetComposition(orgGroup);
        var appointments = composition.Appointments
            .Concat(composition.Employees.SelectMany(x => x.Appointments.Where(a => a.IsActive)));
        return Distinct(With(appointments).Concat(composition.OrgUnits.SelectMany(OrgUnitScope)));
    }

    private static List<Profile> Distinct(IEnumerable<Profile> profiles) => profiles.DistinctBy(x => x.Id).ToList();
}

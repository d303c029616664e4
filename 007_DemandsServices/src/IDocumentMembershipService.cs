using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services;

/// <summary>
/// The profiles that take part in a document in one role (its scope). Each getter returns a new
/// list that the caller may change.
/// </summary>
public interface IDocumentMembershipService
{
    List<Profile> GetDocumentAuthorScope(Document document);

    List<Profile> GetDocumentAuthorSupervisorApproversScope(Document document);

    List<Profile> GetDocumentEditorScope(Document document);

    List<Profile> GetDocumentControlScope(Document document);

    List<Profile> GetDocumentControlSeatScope(DocumentControlSeat seat);

    List<Profile> GetImplementationControlScope(ImplementationControlSeat seat);

    List<Profile> GetApprovementSlotMemberScope(ApprovementSlot slot);

    List<Profile> GetApprovementSlotResponsibleScope(ApprovementSlot slot);

    List<Profile> GetApprovementDelegationSignerScope(ApprovementDelegation delegation);

    List<Profile> GetPreapprovementSlotOwnerScope(PreapprovementSlot slot);

    List<Profile> GetPreapprovementSlotSenderScope(PreapprovementSlot slot);

    List<Profile> GetEmpowermentSlotMemberScope(EmpowermentSlot slot);

    List<Profile> GetEmpowermentSlotOwnerScope(EmpowermentSlot slot);

    List<Profile> GetAcquiantanceSlotOwnerScope(AcquaintanceSlot slot);

    List<Profile> GetAcquiantanceSlotSenderScope(AcquaintanceSlot slot);

    List<Profile> GetAcquiantanceSlotListenerScope(AcquaintanceSlot slot);

    List<Profile> GetImplementationSlotMemberScope(ImplementationSlot slot);

    List<Profile> GetImplementationSlotOwnerScope(ImplementationSlot slot);

    List<Profile> GetImplementationSlotResponsibleScope(ImplementationSlot slot);

    List<Profile> GetImplementationSlotResponsibleOrgUnitScope(ImplementationSlot slot);

    List<Profile> GetImplementationSlotMultiaddressSupervisorsScope(ImplementationSlot slot);

    List<Profile> GetImplementationDelegationSignerScope(ImplementationDelegation delegation);

    List<Profile> GetImplementationDelegationSignerOrgUnitScope(ImplementationDelegation delegation);

    List<Profile> GetImplementationDelegationSignerOrgGroupScope(ImplementationDelegation delegation);

    List<Profile> GetImplementationDelegationSignerAppointmentOrOrgUnitScope(ImplementationDelegation delegation);

    List<Profile> GetVerificationSlotResponsibleScope(VerificationSlot slot);

    /// <summary>
    /// Empty when there is no postponement.
    /// </summary>
    List<Profile> GetDeadlinePostponementScope(DeadlinePostponement? postponement);

    List<Profile> GetAcessPermissionReceiverScope(DocumentAccessPermission permission);

    /// <summary>
    /// Every profile through which the appointment is held (its own and its substitutes').
    /// </summary>
    List<Profile> GetProfilesWith(Appointment appointment);
}

/*
 * Declares a document action that, for an approval slot and a granter profile, lists candidate
 * appointments for escalated signing.
 */
using Demands.Core.Model.Commands;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

public interface IEscalateSignDocumentAction : IDocumentAction, IDocumentActionOrTrigger
{
    List<Appointment> GetPotentialEscalationSigners(ApprovementSlot slot, Profile granterProfile);
}

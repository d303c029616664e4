/*
 * Declares a document action that, for an approval slot and a granter profile, lists candidate
 * appointments for delegated signing.
 */
using Demands.Core.Model.Commands;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

public interface IDelegateSignDocumentAction : IDocumentAction, IDocumentActionOrTrigger
{
    List<Appointment> GetPotentialDelegationSigners(ApprovementSlot slot, Profile granterProfile);
}

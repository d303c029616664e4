/*
 * Declares a document action that, for a document and a profile, yields the acquaintance slots
 * that this profile may revoke.
 */
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

public interface IRevokeAcquaintanceDocumentAction : IDocumentAction, IDocumentActionOrTrigger
{
    IEnumerable<AcquaintanceSlot> GetRevokableSlots(Document document, Profile profile);
}

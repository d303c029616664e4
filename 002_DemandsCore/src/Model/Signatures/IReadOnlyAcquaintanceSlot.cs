/*
 * Read-only view of an acquaintance slot: its state, sender appointment, comment and the parent
 * approvement slot it belongs to.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Signatures;

public interface IReadOnlyAcquaintanceSlot : IReadOnlySignatureSlot, IReadOnlyEntity
{
    AcquaintanceState AcquaintanceState { get; }

    Appointment Sender { get; }

    string Comment { get; }

    IReadOnlyApprovementSlot ParentSlot { get; }
}

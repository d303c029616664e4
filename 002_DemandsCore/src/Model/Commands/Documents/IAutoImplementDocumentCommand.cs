/*
 * A document command that also counts as an end-implementation command, with a settable
 * implementation slot and delegation.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
    public interface IAutoImplementDocumentCommand : IEndImplementationCommand, IDocumentCommand
    {
        public ImplementationSlot Slot { get; set; }

        public ImplementationDelegation Delegation { get; set; }
    }
}

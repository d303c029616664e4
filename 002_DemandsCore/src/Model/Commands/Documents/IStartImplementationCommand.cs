/*
 * A document command that exposes the list of implementation slots it started, as a read-only
 * property.
 */
using Demands.Core.Model.Signatures;
using System.Collections.Generic;

namespace Demands.Core.Model.Commands.Documents
{
    public interface IStartImplementationCommand : IDocumentCommand
    {
        public List<ImplementationSlot> StartedImplementationSlots { get; }
    }
}

/*
 * A document command that exposes the list of acquaintance slots it started.
 */
using Demands.Core.Model.Signatures;
using System.Collections.Generic;

namespace Demands.Core.Model.Commands.Documents
{
    public interface IStartAcquiantanceCommand : IDocumentCommand
    {
        List<AcquaintanceSlot> StartedAcquaintanceSlots { get; }
    }
}

/*
 * A document command that exposes the list of approvement slots it started.
 */
using Demands.Core.Model.Signatures;
using System.Collections.Generic;

namespace Demands.Core.Model.Commands.Documents;

public interface IStartApprovementCommand : IDocumentCommand
{
    public List<ApprovementSlot> StartedApprovementSlots { get; }
}

/*
 * A document command that exposes the list of verification slots it started.
 */
using Demands.Core.Model.Signatures;
using System.Collections.Generic;

namespace Demands.Core.Model.Commands.Documents
{
    public interface IStartVerificationCommand : IDocumentCommand
    {
        public List<VerificationSlot> StartedVerificationSlots { get; }
    }
}

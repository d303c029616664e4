/*
 * An implementation task with a settable id, optional deadline and deadline postponement.
 */
using Demands.Core.Model.Documents;
using System;

namespace Demands.Core.Model.Signatures
{
    public interface IImplementationTask
    {
        Guid Id { get; set; }

        DateTime? Deadline { get; set; }

        DeadlinePostponement DeadlinePostponement { get; set; }
    }
}

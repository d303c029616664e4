using System;
using System.Runtime.CompilerServices;

namespace Demands.Core.Model.Signatures;

public class DeadlinePostponement
{
    /// <summary>
    /// NewDeadline is required, but ProposalDate may be null.
    /// </summary>
    public virtual DateTime NewDeadline { get; set; }

    public virtual string Comment { get; set; }

    public virtual DateTime? ProposalDate { get; set; }

    public virtual DeadlinePostponementState State { get; set; }

    /// <summary>
    /// Assigns any state directly. No transition is checked here.
    /// </summary>
    public virtual void Change(DeadlinePostponementState state)
    {
        State = state;
    }

}

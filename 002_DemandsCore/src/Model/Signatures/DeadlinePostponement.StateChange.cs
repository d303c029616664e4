using System;
using System.Runtime.CompilerServices;

namespace Demands.Core.Model.Signatures;

public partial class DeadlinePostponement
{
    /// <summary>
    /// ProposalDate may be null; NewDeadline, Comment and State are declared in DeadlinePostponement.cs.
    /// </summary>
    public virtual DateTime? ProposalDate { get; set; }

    /// <summary>
    /// Assigns any state directly. No transition is checked here.
    /// </summary>
    public virtual void Change(DeadlinePostponementState state)
    {
        State = state;
    }

}

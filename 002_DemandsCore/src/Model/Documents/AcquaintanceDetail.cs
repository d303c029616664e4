/*
 * Wraps the started acquaintance slots and derives flags from them. Progress and status text come
 * from slot-list extensions, while slot presence and AllAcquainted are checked directly. Every
 * value is recomputed on each read.
 */
using Demands.Core.Model.Signatures;
using Solo.Toolbox.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Core.Model.Documents;

public class AcquaintanceDetail
{
    public bool HasAcquaintanceSlots => StartedAcquaintanceSlots.Count != 0;
    /// <summary>
    /// Empty requires both that no slot is started and that progress is not Started.
    /// </summary>
    public bool IsEmpty => !IsAcquaintancing && !HasAcquaintanceSlots;
    public AcquaintanceProgress? Progress => StartedAcquaintanceSlots.GetAcquaintanceProgress();

    public bool IsAcquaintancing =>
        Progress == AcquaintanceProgress.Started;

    /// <summary>
    /// True only for AllFinished; a null progress gives false.
    /// </summary>
    public bool IsAcquaintanceFinished =>
        Progress is (not null and AcquaintanceProgress.AllFinished);

    public List<AcquaintanceSlot> StartedAcquaintanceSlots { get; set; } = new();

    /// <summary>
    /// All over an empty list is true, so a detail with no slots counts as all acquainted.
    /// </summary>
    public bool AllAcquainted =>
        StartedAcquaintanceSlots.All(x => x.Signature != null);

    public string GetStatusDisplay()
    {
        return StartedAcquaintanceSlots.GetAcquaintanceStatusDisplay();
    }
}

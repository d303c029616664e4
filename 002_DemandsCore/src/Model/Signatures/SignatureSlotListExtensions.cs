using System.Collections.Generic;
using System.Linq;

namespace Demands.Core.Model.Signatures;

/// <summary>
/// State and status text of a whole approvement or acquaintance process, computed from its slots.
/// </summary>
public static class SignatureSlotListExtensions
{
    /// <summary>
    /// A rejected slot rejects the process, a refused one refuses it; it is approved when every
    /// slot is approved and started once any slot has started.
    /// </summary>
    public static ApprovementState GetState(this List<ApprovementSlot> self)
    {
        if (self.Count == 0)
            return ApprovementState.NotStarted;
        if (self.Any(x => x.ApprovementState == ApprovementState.Rejected))
            return ApprovementState.Rejected;
        if (self.Any(x => x.ApprovementState == ApprovementState.Refused))
            return ApprovementState.Refused;
        if (self.All(x => x.ApprovementState == ApprovementState.Approved))
            return ApprovementState.Approved;
        if (self.All(x => x.ApprovementState == ApprovementState.NotStarted))
            return ApprovementState.NotStarted;
        return ApprovementState.Started;
    }

    public static string GetStatusDisplay(this List<ApprovementSlot> self)
    {
        var approved = self.Count(x => x.ApprovementState == ApprovementState.Approved);
        return self.GetState() switch
        {
            ApprovementState.Started => $"На согласовании: согласовано {approved} из {self.Count}",
            ApprovementState.Approved => "Согласовано",
            ApprovementState.Refused => "Отказано в согласовании",
            ApprovementState.Rejected => "Отклонено",
            _ => "Согласование не начато"
        };
    }

    /// <summary>
    /// Null when there are no slots; finished when every slot is signed.
    /// </summary>
    public static AcquaintanceProgress? GetAcquaintanceProgress(this List<AcquaintanceSlot> self)
    {
        if (self.Count == 0)
            return null;

        return self.All(x => x.Signature != null)
            ? AcquaintanceProgress.AllFinished
            : AcquaintanceProgress.Started;
    }

    public static string GetAcquaintanceStatusDisplay(this List<AcquaintanceSlot> self)
    {
        var acquainted = self.Count(x => x.Signature != null);
        return self.GetAcquaintanceProgress() switch
        {
            AcquaintanceProgress.Started => $"На ознакомлении: ознакомлено {acquainted} из {self.Count}",
            AcquaintanceProgress.AllFinished => "Ознакомлены все",
            _ => "Ознакомление не начато"
        };
    }
}

/*
 * After any document action, moves every acquaintance slot that has not started to pending and
 * appends those slots to the command's list of started acquaintance slots.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Triggers.Documents;

public class StartAcquiantanceDocumentTrigger : DocumentTrigger<IStartAcquiantanceCommand>
{
    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<IDocumentAction>();
    }

    public override bool CanExecute(IStartAcquiantanceCommand args)
    {
        // The trigger is skipped when no slot is in the not-started state; slots in any other
        // state are left alone.
        return GetSlotsToStart(args.Document).Any();
    }

    protected override void Execute(IStartAcquiantanceCommand args)
    {
        var document = args.Document;
        var slotsToStart = GetSlotsToStart(document);
        slotsToStart.ForEach(x => x.AcquaintanceState = AcquaintanceState.Pending);
        args.StartedAcquaintanceSlots.AddRange(slotsToStart);
    }

    private List<AcquaintanceSlot> GetSlotsToStart(Document document)
    {
        return document.Acquaintance
            .Where(x => x.AcquaintanceState == AcquaintanceState.NotStarted)
            .ToList();
    }
}

/*
 * Puts verification slots into active verification once the implementation they check is done, and
 * stamps the slot and all its delegations with the same start time. Started slots are appended to
 * the command's StartedVerificationSlots.
 */
using Demands.Common;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Triggers.Documents;

public partial class StartVerificationDocumentTrigger : DocumentTrigger<IStartVerificationCommand>
{
    public override int Order => 3;

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<IDocumentAction>();
    }

    protected override void Execute(IStartVerificationCommand args)
    {
        List<VerificationSlot> slotsToStart = GetSlotsToStart(args).ToList();
        slotsToStart.ForEach(x =>
        {
            // One timestamp per slot keeps the start dates of the slot and its delegations
            // identical.
            DateTime now = SystemTime.Now;
            x.StartDate = now;
            x.VerificationState = VerificationState.OnVerification;
            x.Delegations.ForEach(d => d.StartDate = now);
        });
        args.StartedVerificationSlots.AddRange(slotsToStart);
    }

    private IEnumerable<VerificationSlot> GetSlotsToStart(IStartVerificationCommand args)
    {
        return args.Document.Verification
            .Where(x => x.VerificationState.In(VerificationState.NotStarted, VerificationState.PendingVerification))
            .Where(SlotCanBeStarted)
            .ToList();
    }

    /// <summary>
    /// A slot tied to an implementation slot starts once that slot is implemented; an untied one
    /// starts once every implementation slot of the document is finished.
    /// </summary>
    protected virtual bool SlotCanBeStarted(VerificationSlot slot)
    {
        if (slot.ImplementationSlot != null)
            return slot.ImplementationSlot.ImplementationState == ImplementationState.Implemented;

        // Refused slots also count as done here. A document with no implementation slots lets
        // untied slots start at once, because All is true on an empty sequence.
        return slot.Document.Implementation.All(x => x.ImplementationState.In(ImplementationState.Implemented, ImplementationState.Refused));
    }
}

/*
 * Moves a document into implementation and starts the implementation slots whose predecessors have
 * all finished. Slots under a refused approval slot are rejected instead, using the signature of
 * the refusing signer. Depending on the document type, each started slot either goes to pending
 * signing or starts directly. It also puts its verification slot into pending verification and
 * inherits a chain of delegations copied from its parent approval slot. Started slots are added to
 * the command's StartedImplementationSlots.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Triggers.Documents;

public class StartImplementationDocumentTrigger : DocumentTrigger<IStartImplementationCommand>
{
    public override int Order => 2;

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<IDocumentAction>();
    }

    public override bool CanExecute(IStartImplementationCommand args)
    {
        Document document = args.Document;
        // Errands pass as soon as they are pending or on implementation, even with nothing to
        // start. Other documents need implementation slots when pending, or slots to start or
        // refuse when already on implementation.
        if (document is Errand)
        {
            return document.State.In(DocumentState.PendingImplementation, DocumentState.OnImplementation) &&
                   document.Type.AllowImplementation;
        }

        if (document.State == DocumentState.PendingImplementation && document.Type.AllowImplementation && document.Implementation.Any())
        {
            return true;
        }

        return document.State.In(DocumentState.OnImplementation) && document.Type.AllowImplementation &&
               (GetSlotsToStart(args).Any() || GetSlotsToRefuse(args).Any());
    }

    protected override void Execute(IStartImplementationCommand args)
    {
        Document document = args.Document;
        // The state is set unconditionally, so a pending document moves on even if no slot can
        // start yet.
        document.State = DocumentState.OnImplementation;
        List<ImplementationSlot> slotsToStart = GetSlotsToStart(args);
        slotsToStart.ForEach(StartImplementation);
        args.StartedImplementationSlots.AddRange(slotsToStart);
        foreach (ImplementationSlot slot in GetSlotsToRefuse(args))
        {
            // The rejection carries the signature of whoever signed the parent approval slot. The
            // Signature check in SlotShouldBeRefused then keeps the slot from being rejected
            // again.
            slot.Signature = slot.ParentSlot.Signature.SignerProfile.GetSignature();
            slot.ImplementationState = ImplementationState.Reject;
        }
    }

    private List<ImplementationSlot> GetSlotsToStart(IStartImplementationCommand args)
    {
        return args.Document.Implementation.Where(SlotCanBeStarted).ToList();
    }

    private List<ImplementationSlot> GetSlotsToRefuse(IStartImplementationCommand args)
    {
        return args.Document.Implementation.Where(SlotShouldBeRefused).ToList();
    }

    protected virtual bool SlotShouldBeRefused(ImplementationSlot slot)
    {
        return slot?.ParentSlot is { ApprovementState: ApprovementState.Refusal } && slot.Signature == null;
    }

    protected virtual bool SlotCanBeStarted(ImplementationSlot slot)
    {
        // A slot with no previous slots can start immediately, since All is true on an empty
        // sequence.
        return slot.ImplementationState == ImplementationState.NotStarted &&
               slot.PreviousSlots.All(x => x.ImplementationState.In(ImplementationState.Finished));
    }

    protected void StartImplementation(ImplementationSlot slot)
    {
        if (slot.Document.Type.AllowPendingImplementation)
        {
            slot.ImplementationState = ImplementationState.PendingSigning;
        }
        else
        {
            slot.Start();
        }

        VerificationSlot vSlot = slot.GetVerificationSlot();
        if (vSlot != null)
        {
            vSlot.VerificationState = VerificationState.PendingVerification;
        }

        PreserveParentDelegations(slot);
    }

    private void PreserveParentDelegations(ImplementationSlot slot)
    {
        // Delegations are copied only once, and only for slots that have a parent approval slot.
        if (!slot.Delegations.IsEmpty() || slot.ParentSlot == null)
        {
            return;
        }

        List<ImplementationDelegation> result = new();
        ImplementationDelegation granterDelegation = null;
        // Walks parent delegations oldest first and chains each copy to the previous one as its
        // granter delegation. For example, owner O with parent delegations O→X then X→Y gives O→X,
        // then X→Y granted through the first copy. The walk stops at the first signer who is the
        // owner, repeats an earlier signer, or owns a task-less implementation slot.
        foreach (ApprovementDelegation parentDelegation in slot.ParentSlot.Delegations.OrderBy(x => x.Date))
        {
            ImplementationDelegation delegation = CreateImplementationDelegation(parentDelegation, slot, granterDelegation);
            if (delegation.Signer == slot.Owner)
            {
                break;
            }

            bool contains = result.Any(x => x.Signer == delegation.Signer);
            if (contains)
            {
                break;
            }

            bool isBossHasTasks = slot.Document.Implementation.Any(s => s.Task == null && s.Owner == delegation.Signer);
            if (isBossHasTasks)
            {
                break;
            }

            result.Add(delegation);
            granterDelegation = delegation;
        }

        slot.Delegations.AddRange(result);
        // With copied delegations present, the pending-signing step is skipped and the slot
        // starts.
        if (slot.Delegations.Any() && slot.ImplementationState == ImplementationState.PendingSigning)
        {
            slot.Start();
        }
    }

    private ImplementationDelegation CreateImplementationDelegation(ApprovementDelegation delegation,
        ImplementationSlot slot, ImplementationDelegation granterDelegation)
    {
        // Copied delegations always allow implementing and start now, whatever the parent
        // delegation's own dates.
        return new ImplementationDelegation
        {
            AllowImplement = true,
            Date = SystemTime.Now,
            StartDate = SystemTime.Now,
            Granter = delegation.Granter,
            GranterDelegation = granterDelegation,
            Signer = delegation.Signer,
            AllowDelegateOnBehalfOfGranter = delegation.AllowDelegateOnBehalfOfGranter,
            Slot = slot,
            ImplementationState = ImplementationState.OnSigning
        };
    }
}

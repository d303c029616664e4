/*
 * Starts the next approval step of a document after a document action. It picks not-started
 * approvement slots and marks them on approvement, then either auto-accepts each one or gives it a
 * coordination delegation. Slot choice follows the type's approvement workflow order, and a group
 * of slots sharing purpose and order runs in parallel before later groups start. An
 * auto-acceptance can finish a slot at once, so the start loop recomputes the candidates after
 * each success and keeps going until nothing new can start. Only slots left waiting for a person
 * are reported in the command's StartedApprovementSlots.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;

namespace Demands.Services.Triggers.Documents;

public class StartApprovementDocumentTrigger : DocumentTrigger<IStartApprovementCommand>
{
    private readonly IDocumentService _documentService;
    private readonly IOrgRelationService _orgRelationService;

    public StartApprovementDocumentTrigger(IDocumentService documentService, IOrgRelationService orgRelationService)
    {
        _documentService = documentService;
        _orgRelationService = orgRelationService;
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<IDocumentAction>();
    }

    public override bool CanExecute(IStartApprovementCommand args)
    {
        // The same selection runs again in ExecuteAsync, so the trigger fires only when at least
        // one slot would start.
        return GetSlotsToStart(args.Document).Any();
    }

    protected override async Task ExecuteAsync(IStartApprovementCommand args)
    {
        Document document = args.Document;
        // A queue rather than a single pass, because an auto-accepted slot can unlock the next
        // workflow group in the same run; the Contains check when re-enqueuing keeps a slot from
        // being queued twice.
        Queue<ApprovementSlot> slotsToStart = new(GetSlotsToStart(document));
        while (slotsToStart.Any())
        {
            ApprovementSlot slot = slotsToStart.Dequeue();
            StartApprovement(slot);
            if (await TryAutoAccept(document, slot, args.Profile))
            {
                GetSlotsToStart(document).Where(x => !slotsToStart.Contains(x)).ToList().ForEach(slotsToStart.Enqueue);
            }
            else
            {
                CoordinateIfPossible(slot);
                args.StartedApprovementSlots.Add(slot);
            }
        }
    }

    protected virtual IReadOnlyCollection<ApprovementSlot> GetSlotsToStart(Document document)
    {
        // While any slot is on approvement, only the rest of that slot's parallel group may start,
        // and an empty result holds the workflow where it is.
        if (!IsParallelApprovementFinished(document, out IReadOnlyCollection<ApprovementSlot> notStartedSlotsInGroup))
        {
            return notStartedSlotsInGroup;
        }

        IReadOnlyList<string> workflow = document.Type.ApprovementWorkflow;
        // Takes the earliest workflow purpose that still has not-started slots; slots whose
        // purpose is not in the workflow are never started here.
        IGrouping<string, ApprovementSlot> g = document.Approvement
            .Where(x => x.ApprovementState == ApprovementState.NotStarted)
            .Where(x => workflow.Contains(x.Purpose))
            .GroupBy(x => x.Purpose)
            .OrderBy(x => workflow.IndexOf(x.Key))
            .FirstOrDefault();
        if (g == null)
        {
            return Array.Empty<ApprovementSlot>();
        }

        // Receiver approvals start all at once regardless of Order; other purposes start only
        // their lowest Order, e.g. orders 2, 2, 3 start the two order-2 slots.
        if (g.Key == "ReceiverApproving")
        {
            return g.ToList();
        }

        int minOrder = g.Min(x => x.Order);
        return g.Where(x => x.Order == minOrder).ToList();
    }

    private bool IsParallelApprovementFinished(Document document,
        out IReadOnlyCollection<ApprovementSlot> notStartedSlotsInGroup)
    {
        // Each group found here contains the on-approvement slot that produced it, so the first
        // group already returns false and later groups are not reached.
        foreach ((string purpose, int order) in document.Approvement
            .Where(x => x.ApprovementState == ApprovementState.OnApprovement)
            .Select(x => (x.Purpose, x.Order))
            .Distinct())
        {
            List<ApprovementSlot> slots = document.Approvement
                .Where(x => x.Purpose == purpose && x.Order == order)
                .Where(x => x.ApprovementState.In(ApprovementState.OnApprovement, ApprovementState.NotStarted))
                .ToList();
            if (slots.Any())
            {
                notStartedSlotsInGroup = slots
                    .Where(x => x.ApprovementState == ApprovementState.NotStarted)
                    .ToList();
                return false;
            }
        }

        notStartedSlotsInGroup = Array.Empty<ApprovementSlot>();
        return true;
    }

    private void StartApprovement(ApprovementSlot slot)
    {
        slot.ApprovementState = ApprovementState.OnApprovement;
        slot.StartDate = SystemTime.Now;
    }

    protected virtual async Task<bool> TryAutoAccept(Document document, ApprovementSlot slot, Profile profile)
    {
        // Only inner chief approvals are auto-accepted, and only when the acting profile has an
        // accept action with an executable, non-delegated blank for this exact slot that passes
        // validation.
        if (slot.Purpose != "InnerChiefApproving")
        {
            return false;
        }

        IDocumentAction acceptAction = _documentService.GetActionFor<AcceptDocumentCommand>(document, profile);
        if (acceptAction == null)
        {
            return false;
        }

        // SingleOrDefault throws if more than one non-delegated blank targets the slot.
        AcceptDocumentCommand command = acceptAction
            .CreateBlanks(document, profile, executableOnly: true)
            .OfType<AcceptDocumentCommand>()
            .Where(x => x.Slot == slot)
            .SingleOrDefault(x => x.CommandDelegation == default);
        if (command == null)
        {
            return false;
        }

        try
        {
            await acceptAction.ValidateAsync(command);
        }
        catch (ValidationException)
        {
            return false;
        }

        await acceptAction.ExecuteAsync(command);
        return true;
    }

    private void CoordinateIfPossible(ApprovementSlot slot)
    {
        // Inner coordination skips internal documents, Custom skips coordination entirely, and any
        // other behaviour falls through to the checks below.
        switch (slot.Document.Type.CoordinationBehaviour)
        {
            case CoordinationBehaviour.Inner:
                if (slot.Document.IsInternal())
                {
                    return;
                }

                break;
            case CoordinationBehaviour.Custom:
                return;
        }

        if (slot.Delegations.Any())
        {
            return;
        }

        if (!slot.Document.Type.AllowImplementation && slot.Purpose == "ReceiverApproving")
        {
            return;
        }

        if (!slot.Owner.IsBoss())
        {
            return;
        }

        // The coordinator is looked up by the owner's operational org unit; without an appointed
        // employee there is nobody to delegate to.
        CoordinatorRelation coordinatorRelation = _orgRelationService.GetCoordinatorRelation(slot.Owner.OperationOrgUnit);
        if (coordinatorRelation?.EmployeeAppointmentInOrgUnit == null)
        {
            return;
        }

        if (!coordinatorRelation.AllowWorkWithOutgoingDocument && slot.IsInnerApprovingPurpose())
        {
            return;
        }

        // The coordinator signs on the owner's behalf and may delegate further, but may approve
        // only if the relation allows signing documents.
        ApprovementDelegation del = new()
        {
            Granter = slot.Owner,
            Signer = coordinatorRelation.EmployeeAppointmentInOrgUnit,
            Date = SystemTime.Now,
            StartDate = SystemTime.Now,
            Reason = ApprovementDelegationReason.Coordination,
            AllowApprove = coordinatorRelation.AllowSignDocument,
            AllowDelegateOnBehalfOfGranter = true,
            Slot = slot
        };
        slot.Delegations.Add(del);
    }
}

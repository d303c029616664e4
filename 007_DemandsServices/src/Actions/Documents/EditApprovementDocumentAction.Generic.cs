/*
 * Lets the author, or the approver in the ratifier or inner-chief slot, edit a sent document's
 * approval list by adding approvers and changing their order. FillBlank builds the editable list
 * from the current slots, Validate checks the submitted list against the slots already passed, and
 * Execute applies it. All of them work one workflow purpose at a time and match submitted
 * approvers to existing slots by appointment. GetEditablePurposes works out which purposes may
 * change, from the purpose that holds the latest current slot.
 */
using System.Runtime.CompilerServices;
using Demands.Common;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents;

public abstract class EditApprovementDocumentAction<TDocument> : DocumentAction<EditApprovementDocumentCommand, TDocument>
	where TDocument : Document
{
	/// <summary>
	/// Editing is allowed only for a sent document whose type can send to approval and which has at
	/// least one editable purpose. The caller must also hold the author's appointment or be the
	/// approver of the ratifier or inner-chief slot.
	/// </summary>
	protected override bool CanExecute(TDocument document, Core.Model.Profiles.Profile profile, IProfileContext context)
	{
		if (document.State != DocumentState.Sent)
		{
			return false;
		}

		if (document.Type.Actions.OfType<ISendToApprovementDocumentAction>().IsEmpty())
		{
			return false;
		}

		if (GetEditablePurposes(document).IsEmpty())
		{
			return false;
		}
		var ratifierApprovementSlot = document.GetRatifierApprovementSlot();
		var innerChiefApprovementSlot = document.GetInnerChiefApprovementSlot();

		if (profile.Appointment == document.AuthorProfile.Appointment ||
		    profile.Appointment == ratifierApprovementSlot?.GetApprover() ||
		    profile.Appointment == innerChiefApprovementSlot?.GetApprover())
		{
			return true;
		}
		return false;
	}

	protected override void Execute(EditApprovementDocumentCommand args, TDocument document)
	{
		// Once one purpose in the workflow has initial or current slots, every current slot in
		// each later purpose is reset in full.
		var reorderedAny = false;
		foreach (var purpose in document.Type.ApprovementWorkflow)
		{
			// New approvers are added before reordering, so a later purpose sees the slots added
			// for earlier ones.
			GetApproversToAdd(document, args.Approvers, purpose).ForEach(x => document.AddApprovementSlot(x.Appointment, x.Purpose, x.Order));
			GetSlotsToReorder(document, args.Approvers, purpose).ForEach(x => x.Slot.Order = x.Order);
			if (reorderedAny)
			{
				var slotsToReset = document.Approvement.Where(x => x.Purpose == purpose).Where(x => x.ApprovementState == ApprovementState.Current).ToList();
				slotsToReset.ForEach(x => x.ResetPreservingDelegations());
				args.ResetApprovementSlots.AddRange(slotsToReset);
				continue;
			}

			var hasSignatureSlotsToReset = document.Approvement
				.Where(x => x.Purpose == purpose)
				.Where(x => x.ApprovementState.In(ApprovementState.Initial, ApprovementState.Current))
				.ToList();

			if (!hasSignatureSlotsToReset.Any())
			{
				continue;
			}

			// Inside the first purpose that still has open slots, the lowest open slot keeps its
			// state. Current slots with a higher order are reset. For example, open orders 2 and 3
			// with 3 current: slot 3 is reset.
			var minApproverOrder = hasSignatureSlotsToReset.Min(x => x.Order);
			var signatureSlotsToReset = hasSignatureSlotsToReset
				.Where(x => x.ApprovementState == ApprovementState.Current)
				.Where(x => x.Order > minApproverOrder)
				.ToList();

			signatureSlotsToReset.ForEach(x => x.ResetPreservingDelegations());
			args.ResetApprovementSlots.AddRange(signatureSlotsToReset);

			reorderedAny = true;
		}
	}

	/// <summary>
	/// Runs the checks purpose by purpose and throws on the first rule that fails. Single() expects
	/// the document type to have exactly one send-to-approval action.
	/// </summary>
	protected override void Validate(EditApprovementDocumentCommand args, TDocument document)
	{
		var sendToApprovementAction = document.Type.Actions
			.OfType<ISendToApprovementDocumentAction>()
			.Single();

		var editablePurposes = GetEditablePurposes(document);

		foreach (var purpose in document.Type.ApprovementWorkflow)
		{
			// The highest order among slots already passed, or 0 if there are none. For example,
			// passed orders 1 and 2 give 2, so an approver added at order 2 or lower is rejected.
			var maxNonEditableOrder = document.Approvement
				.Where(x => x.Purpose == purpose)
				.Where(x => !IsSlotEditable(x))
				.Max(x => (int?)x.Order) ?? 0;

			var addedApprovers = GetApproversToAdd(document, args.Approvers, purpose);
			if (addedApprovers.Any(x => x.Order <= maxNonEditableOrder))
			{
				throw new ValidationException("Нельзя добавить согласующих перед уже согласовавшими сотрудниками");
			}

			addedApprovers.ForEach(x => ValidateApprover(document, x, sendToApprovementAction));

			var reordered = GetSlotsToReorder(document, args.Approvers, purpose);
			if (reordered.Any(x => !IsSlotEditable(x.Slot)))
			{
				throw new ValidationException("Нельзя поменять порядок уже пройденного согласования");
			}

			if (reordered.Any(x => x.Order <= maxNonEditableOrder))
			{
				throw new ValidationException("Нельзя добавить согласующих перед уже согласовавшими сотрудниками");
			}

			if ((addedApprovers.Any() || reordered.Any()) && !editablePurposes.Contains(purpose))
			{
				throw new ValidationException("Согласование недоступно для редактирования");
			}

			// Any existing slot that is missing from the submitted list counts as a removal, even
			// in a purpose that cannot be edited, so the list must carry every slot.
			if (GetSlotsToRemove(document, args.Approvers, purpose).Any())
			{
				throw new ValidationException("Нельзя удалить согласующего");
			}
		}
	}

	/// <summary>
	/// An approver counts as new when no slot of the same purpose is owned by that appointment.
	/// </summary>
	private static List<DocumentApprover> GetApproversToAdd(
		TDocument document,
		IReadOnlyCollection<DocumentApprover> approvers,
		string purpose)
	{
		var slotsOwners = document.Approvement
			.Where(x => x.Purpose == purpose)
			.Select(x => x.Owner)
			.ToList();

		return approvers
			.Where(x => x.Purpose == purpose)
			.Where(x => !slotsOwners.Contains(x.Appointment))
			.ToList();
	}

	private static List<(ApprovementSlot Slot, int Order)> GetSlotsToReorder(
		TDocument document,
		IReadOnlyCollection<DocumentApprover> approvers,
		string purpose)
	{

		// Pairs each slot with the submitted approver of the same appointment and purpose. A pair
		// is kept only when the two orders differ, and it carries the submitted order.
		return document.Approvement
			.Where(x => x.Purpose == purpose)
			.Join(
				approvers.Where(x => x.Purpose == purpose),
				x => x.Owner,
				y => y.Appointment,
				(x, y) => (Slot: x, Order: y.Order))
			.Where(pair => pair.Slot.Order != pair.Order)
			.ToList();
	}

	private static List<ApprovementSlot> GetSlotsToRemove(
		TDocument document,
		IReadOnlyCollection<DocumentApprover> approvers,
		string purpose)
	{
		var approversAppointments = approvers
			.Where(x => x.Purpose == purpose)
			.Select(x => x.Appointment)
			.ToList();

		return document.Approvement
			.Where(x => x.Purpose == purpose)
			.Where(x => !approversAppointments.Contains(x.Owner))
			.ToList();
	}

	protected override void FillBlank(EditApprovementDocumentCommand command, TDocument document)
	{
		command.EditablePurposes = GetEditablePurposes(document).ToList();
		command.Approvers = GetApprovers(document, command.EditablePurposes);
	}

	/// <summary>
	/// Every approver is marked read-only. Its order stays changeable only when its purpose is
	/// editable and its slot is still initial or current.
	/// </summary>
	private List<DocumentApprover> GetApprovers(
		TDocument document,
		IReadOnlyCollection<string> editablePurposes)
	{
		var approvers = document.Approvement
			.Select(x =>
			{
				var approver = x.ToDocumentApprover();
				approver.IsReadOnly = true;
				approver.IsOrderReadOnly = !editablePurposes.Contains(x.Purpose) || !IsSlotEditable(x);
				return approver;
			})
			.ToList();

		foreach (var purpose in editablePurposes)
		{
			// If an editable slot shares an order with a passed slot, every changeable order in
			// that purpose is raised by one. For example, passed 1, current 1 and initial 2 become
			// 1, 2 and 3, so a blank sent back unchanged shows those slots as reordered.
			if (!document.Approvement
				.Where(x => x.Purpose == purpose)
				.GroupBy(x => x.Order)
				.Any(x => x.Any(IsSlotEditable) && x.Any(s => !IsSlotEditable(s))))
			{
				continue;
			}
			approvers
				.Where(x => x.Purpose == purpose)
				.Where(x => !x.IsOrderReadOnly)
				.ForEach(x => x.Order++);
		}

		return approvers;
	}

	/// <summary>
	/// Uses the send-to-approval action's checks for each supported purpose. A non-null message
	/// becomes a ValidationException, and any other purpose throws.
	/// </summary>
	private static void ValidateApprover(TDocument document, DocumentApprover approver, ISendToApprovementDocumentAction sendToApprovementAction)
	{
		switch (approver.Purpose)
		{
			case "InnerEmployeeApproving":
				sendToApprovementAction.ValidateInnerEmployeeApprover(
					approver.Appointment,
					document.AuthorProfile,
					out var innerEmployeeValidationMessage);
				if (innerEmployeeValidationMessage != null)
				{
					throw new ValidationException(innerEmployeeValidationMessage);
				}
				break;
			case "OuterApproving":
				sendToApprovementAction.ValidateOuterApprover(
					approver.Appointment,
					document.AuthorProfile,
					out var outerValidationMessage);
				if (outerValidationMessage != null)
				{
					throw new ValidationException(outerValidationMessage);
				}
				break;
			default:
				throw new SwitchExpressionException(approver.Purpose);
		}
	}

	private static List<string> GetEditablePurposes(TDocument document)
	{
		var workflow = document.Type.ApprovementWorkflow;

		// The current slot whose purpose comes latest in the workflow decides which purposes are
		// editable. With no current slot, nothing is editable.
		var currentSlot = document.Approvement
			.Where(x => x.ApprovementState == ApprovementState.Current)
			.Where(x => workflow.Contains(x.Purpose))
			.OrderBy(x => workflow.IndexOf(x.Purpose))
			.LastOrDefault();
		if (currentSlot == null)
		{
			return new List<string>();
		}

		var purposes = workflow.SkipWhile(x => x != currentSlot.Purpose);
		var slotsMinOrder = document.Approvement
			.Where(x => x.Purpose == currentSlot.Purpose)
			.Min(x => x.Order);
		// When the current slot has the lowest order in its purpose, the previous purpose is
		// editable too. For example, workflow A, Outer, Inner with the current slot at Inner's
		// lowest order gives Outer and Inner.
		if (currentSlot.Order == slotsMinOrder)
		{
			var prevPurpose = workflow.TakeWhile(x => x != currentSlot.Purpose).LastOrDefault();
			purposes = prevPurpose == null ? purposes : purposes.Prepend(prevPurpose);
		}

		return purposes
			.Where(x => x.In("OuterApproving", "InnerEmployeeApproving"))
			.Distinct()
			.ToList();
	}

	private static bool IsSlotEditable(ApprovementSlot slot)
	{
		return slot.ApprovementState.In(ApprovementState.Initial, ApprovementState.Current);
	}
}

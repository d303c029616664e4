/*
 * Moves an approved implementation slot into work for the approver of its parent approvement slot.
 * GetSlots lists candidate slots: parent approved, own state None, parent approver equal to the
 * profile's appointment. CreateBlanks builds one command per such slot, and Validate requires the
 * command's slot to be among them. Execute marks the slot Executed and copies the parent's
 * approvement delegations onto it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents;

public sealed class TakeInWorkDocumentAction : TakeInWorkDocumentAction<Document>;

public abstract class TakeInWorkDocumentAction<TDocument> : DocumentAction<TakeInWorkDocumentCommand, TDocument> where TDocument : Document
{
	protected override void Execute(TakeInWorkDocumentCommand args, TDocument document)
	{
		var slot = args.Slot;
		slot.ImplementationState = ImplementationState.Executed;
		// An existing start date is kept; only an unset one gets the current time.
		if (!slot.StartDate.HasValue) slot.StartDate = SystemTime.Now;
		// A slot that already has delegations keeps them unchanged, so copying never duplicates
		// them.
		if (slot.Delegations.Any()) return;
		var approvementSlot = slot.ParentSlot;
		if (approvementSlot is null) return;

		// Delegations are copied oldest first by their Date; each copy is stamped with the current
		// time as its own Date.
		approvementSlot.Delegations
			.OrderBy(x => x.Date)
			.Select(x => CreateImplementationDelegation(x, slot))
			.ForEach(d =>
			{
				slot.Delegations.Add(d);
			});
	}

	/// <summary>
	/// Copies granter, signer and the on-behalf flag, always allows implementing, and takes start
	/// date and state from the document type's defaults.
	/// </summary>
	private ImplementationDelegation CreateImplementationDelegation(ApprovementDelegation delegation, ImplementationSlot slot)
	{
		var result = new ImplementationDelegation
		{
			Date = SystemTime.Now,
			StartDate = slot.Document.Type.DefaultImplementationDelegationStartDate(),
			Granter = delegation.Granter,
			Signer = delegation.Signer,
			AllowDelegateOnBehalfOfGranter = delegation.AllowDelegateOnBehalfOfGranter,
			AllowImplement = true,
			Slot = slot,
			ImplementationState = slot.Document.Type.DefaultImplementationDelegationState(),
		};

		return result;
	}


	protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
	{
		if (!context.Permissions.Contains(ProfilePermission.DocumentApprovementTakeInWork))
			return false;

		if (document.State != DocumentState.Started)
			return false;

		return GetSlots(document, profile).Any();
	}

	protected override void Validate(TakeInWorkDocumentCommand args, TDocument document)
	{
		if (args.Slot is null)
			throw new ValidationException();

		// Once executed, the slot's state is no longer None, so it drops out of GetSlots and a
		// repeated command for it fails here.
		if (!GetSlots(document, args.Profile).Contains(args.Slot))
			throw new ValidationException();
	}

	protected override List<TakeInWorkDocumentCommand> CreateBlanks(TDocument document, Profile profile, DocumentCommandDelegation? delegation = null)
	{
		return GetSlots(document, profile)
				.Select(x => new TakeInWorkDocumentCommand
				{
					Document = document,
					Profile = profile,
					CommandDelegation = delegation,
					Slot = x,
				})
				.ToList();
	}

	protected virtual IEnumerable<ImplementationSlot> GetSlots(TDocument document, Profile profile)
	{
		return document.Implementation
				.Where(x => x.ParentSlot != null && x.ParentSlot.ApprovementState == ApprovementState.Approved)
				.Where(x => x.ImplementationState == ImplementationState.None)
				.Where(x => x.ParentSlot.GetApprover() == profile.Appointment);
	}
}

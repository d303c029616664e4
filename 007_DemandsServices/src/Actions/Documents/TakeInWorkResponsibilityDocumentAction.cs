/*
 * Lets the signer of a pending implementation delegation take it into work by calling Start on it.
 * GetDelegations gathers pending delegations of started implementation slots whose signer is the
 * profile's appointment, and CreateBlanks makes one command per delegation. CanExecute also needs
 * the take-in-work permission and a started, under-consideration or completed document.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents;

public sealed class TakeInWorkResponsibilityDocumentAction : TakeInWorkResponsibilityDocumentAction<Document>;

public abstract class TakeInWorkResponsibilityDocumentAction<TDocument> : DocumentAction<TakeInWorkResponsibilityDocumentCommand, TDocument> where TDocument : Document
{
	protected override void Execute(TakeInWorkResponsibilityDocumentCommand args, TDocument document)
	{
		args.Delegation.Start();
	}

	protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
	{
		if (!context.Permissions.Contains(ProfilePermission.DocumentApprovementTakeInWork))
			return false;

		if (!document.State.In(DocumentState.Started, DocumentState.Consideration, DocumentState.Completed))
			return false;

		return GetDelegations(document, profile).Any();
	}

	protected override void Validate(TakeInWorkResponsibilityDocumentCommand args, TDocument document)
	{
		if (args.Slot is null) throw new ValidationException("Не указан слот");
		if (args.Delegation is null) throw new ValidationException("Не указано делегирование");
		// Only a delegation still in the Appointed state can be started; any other state is
		// reported as already taken in work.
		if (args.Delegation.ImplementationState != ImplementationState.Appointed) throw new ValidationException("Уже взято в работу");
		// The signer must match the acting profile's appointment.
		if (args.Delegation.Signer != args.Profile.Appointment) throw new ValidationException();

		// The delegation must be pending on a started slot and belong to the command's slot, so a
		// valid delegation paired with a different slot is rejected.
		if (!GetDelegations(document, args.Profile).Any(x => x == args.Delegation && x.Slot == args.Slot)) throw new ValidationException();
	}

	protected override List<TakeInWorkResponsibilityDocumentCommand> CreateBlanks(TDocument document, Profile profile, DocumentCommandDelegation? delegation = null)
	{
		return GetDelegations(document, profile)
				.Select(x => new TakeInWorkResponsibilityDocumentCommand
				{
					Document = document,
					Profile = profile,
					CommandDelegation = delegation,
					Slot = x.Slot,
					Delegation = x,
				})
				.ToList();
	}

	private IEnumerable<ImplementationDelegation> GetDelegations(TDocument document, Profile profile)
	{
		return document.StartedImplementation()
				.SelectMany(x => x.PendingDelegations())
				.Where(x => x.Signer == profile.Appointment);
	}
}

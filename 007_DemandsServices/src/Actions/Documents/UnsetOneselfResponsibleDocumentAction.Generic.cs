/*
 * Lets a profile withdraw from an implementation delegation it accepted voluntarily and has not
 * yet signed. CreateBlanks offers one command per such delegation. Validate checks that the
 * submitted slot and granter delegation pair is one of them. Execute removes from the slot
 * whatever the granter delegation reports as its child delegations and stores that list on the
 * command. CanExecute, Validate and CreateBlanks all use GetDelegations, so the same filter
 * decides visibility, acceptance and the offered blanks.
 */
using System;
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
using Solo.Toolbox.Extensions;

namespace Demands.Services.Actions.Documents
{
	public abstract class UnsetOneselfResponsibleDocumentAction<TDocument> : DocumentAction<UnsetOneselfResponsibleDocumentCommand, TDocument>
		where TDocument : Document
	{
		protected override void Execute(UnsetOneselfResponsibleDocumentCommand args, TDocument document)
		{
			ImplementationSlot slot = args.Slot;

			// The list is taken from the granter delegation, not from the profile's own
			// delegation. The same list object is kept on the command as RemovedDelegations.
			List<ImplementationDelegation> delegationsToRemove = args.GranterDelegation.GetAllChildrenDelegations();

			slot.Delegations.RemoveRange(delegationsToRemove);

			args.RemovedDelegations = delegationsToRemove;
		}

		protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
			=> context.Permissions.Contains(ProfilePermission.Demands_UnsetOneselfResponsible)
				&& document.State.In(DocumentState.AwaitingImplementation, default(DocumentState))
				&& GetDelegations(document, profile).Any();

		protected override void Validate(UnsetOneselfResponsibleDocumentCommand args, TDocument document)
		{
			if (args.Slot is null)
				throw new ValidationException();

			if (args.GranterDelegation is null)
				throw new ValidationException();

			// The granter delegation and the slot must both belong to the same eligible
			// delegation, so a valid granter paired with another slot is rejected.
			if (!GetDelegations(document, args.Profile).Any(x => x.GranterDelegation == args.GranterDelegation && x.Slot == args.Slot))
				throw new ValidationException();
		}

		protected override List<UnsetOneselfResponsibleDocumentCommand> CreateBlanks(
			TDocument document, Profile profile, DocumentCommandDelegation delegation = null)
		{
			return GetDelegations(document, profile)
				.Select(x => new UnsetOneselfResponsibleDocumentCommand
				{
					Document = document,
					Profile = profile,
					CommandDelegation = delegation,
					Slot = x.Slot,
					GranterDelegation = x.GranterDelegation
				})
				.ToList();
		}

		/// <summary>
		/// Eligible delegations come from pending or started implementations, were given
		/// Voluntarily, are unsigned, and have this profile's appointment as signer. The query is
		/// lazy and is re-evaluated on each call.
		/// </summary>
		private IEnumerable<ImplementationDelegation> GetDelegations(TDocument document, Profile profile)
		{
			return document.PendingAndStartedImplementation()
				.SelectMany(x => x.Delegations)
				.Where(x => x.Reason == ImplementationDelegationReason.Voluntarily)
				.Where(x => x.Signature is null)
				.Where(x => x.Signer == profile.Appointment);
		}
	}
}

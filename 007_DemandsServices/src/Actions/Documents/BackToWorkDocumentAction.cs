/*
 * Returns an implemented or refused implementation slot to work. It is offered to one of that
 * slot's implementors, one blank per eligible slot. Validate rechecks implementor membership and
 * state, giving each its own message. Execute reopens the slot, its delegations and, where needed,
 * the document, and marks any verification as refused. It also resets every following slot that
 * had started and reports those slots on the command as RevokedSlots.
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

namespace Demands.Services.Actions.Documents
{
	public sealed class BackToWorkDocumentAction : BackToWorkDocumentAction<Document>
	{
	}

	public abstract class BackToWorkDocumentAction<TDocument> : DocumentAction<BackToWorkDocumentCommand, TDocument>
		where TDocument : Document
	{
		protected override void Execute(BackToWorkDocumentCommand args, TDocument document)
		{
			ImplementationSlot slot = args.Slot;
			// A completed or executed document goes back to Created because work on it restarts.
			// Any other state is left as it is.
			if (document.State.In(DocumentState.Completed, DocumentState.Executed))
			{
				document.State = DocumentState.Created;
			}
			// Resets this slot including its implementors. The later slots at the end are reset
			// without them.
			slot.Reset(includeImplementors: true);
			slot.ImplementationState = ImplementationState.Created;
			slot.Signature = null;
			slot.Delegations.ForEach(delegate (ImplementationDelegation x)
			{
				x.ImplementationState = ImplementationState.Created;
				x.Signature = null;
			});
			VerificationSlot verificationSlot = slot.GetVerificationSlot();
			if (verificationSlot != null)
			{
				verificationSlot.VerificationState = VerificationState.Refused;
			}
			// Slots still in None never started, so they are not revoked. The list is built before
			// any reset runs.
			List<ImplementationSlot> revokedSlots = slot.GetAllNextSlots().Where((ImplementationSlot x) => x.ImplementationState != ImplementationState.None).ToList();
			revokedSlots.ForEach(delegate (ImplementationSlot x)
			{
				x.Reset(includeImplementors: false);
			});
			args.RevokedSlots = revokedSlots;
		}

		protected override void Validate(BackToWorkDocumentCommand args, TDocument document)
		{
			if (args.Slot == null)
			{
				throw new ValidationException();
			}
			if (!args.Slot.GetImplementors().Contains(args.Profile.Appointment))
			{
				throw new ValidationException("Назначение не является ответственным на слоте");
			}
			if (!args.Slot.ImplementationState.In(ImplementationState.Implemented, ImplementationState.Refused))
			{
				throw new ValidationException("Слот должен быть в состоянии выполнен или отказано в выполнении");
			}
			// Final check through the virtual GetBackToWorkSlots, so a subclass that narrows
			// eligibility is honoured here too.
			if (!GetBackToWorkSlots(document, args.Profile).Contains(args.Slot))
			{
				throw new ValidationException();
			}
		}

		protected override List<BackToWorkDocumentCommand> CreateBlanks(TDocument document, Profile profile,
			DocumentCommandDelegation delegation = null)
		{
			return GetBackToWorkSlots(document, profile).Select((ImplementationSlot x) => new BackToWorkDocumentCommand
			{
				Document = document,
				Profile = profile,
				CommandDelegation = delegation,
				Slot = x
			}).ToList();
		}

		/// <summary>
		/// Eligible means state Implemented or Refused with the profile's appointment among the
		/// slot's implementors.
		/// </summary>
		protected virtual IEnumerable<ImplementationSlot> GetBackToWorkSlots(TDocument document, Profile profile)
		{
			return document.Implementation.Where((ImplementationSlot x) => x.ImplementationState.In(ImplementationState.Implemented, ImplementationState.Refused)).Where((ImplementationSlot x) => x.GetImplementors().Contains(profile.Appointment));
		}
	}
}

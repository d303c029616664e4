/*
 * Withdraws the acting profile's signature from an empowerment slot. Eligible slots are signed
 * ones owned by the profile's current appointment. CanExecute hides the action on archived or
 * cancelled documents and otherwise offers it while an eligible slot exists. FillBlank takes the
 * first eligible slot, Validate requires the chosen slot to be eligible, and Execute clears its
 * signature.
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

namespace Demands.Services.Actions.Documents
{
	public sealed class BackToCoordinationDocumentAction : BackToCoordinationDocumentAction<Document>
	{
	}

	public abstract class BackToCoordinationDocumentAction<TDocument> : DocumentAction<BackToCoordinationDocumentCommand, TDocument> where TDocument : Document
	{
		protected override void Execute(BackToCoordinationDocumentCommand args, TDocument document)
		{
			args.Slot.Signature = null;
		}

		protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
		{
			if (document.State.In(DocumentState.Archived, DocumentState.Cancelled))
			{
				return false;
			}
			return GetSlots(document, profile).Any();
		}

		protected override void FillBlank(BackToCoordinationDocumentCommand command, TDocument document)
		{
			command.Slot = GetSlots(command.Document, command.Profile).FirstOrDefault();
		}

		protected override void Validate(BackToCoordinationDocumentCommand args, TDocument document)
		{
			if (args.Slot == null)
			{
				throw new ValidationException();
			}
			if (!GetSlots(args.Document, args.Profile).Contains(args.Slot))
			{
				throw new ValidationException();
			}
		}

		private IEnumerable<EmpowermentSlot> GetSlots(Document document, Profile profile)
		{
			// Matches only the profile's current appointment, not the employee's other
			// appointments.
			return document.Empowerment.Where((EmpowermentSlot x) => x.IsSigned()).Where((EmpowermentSlot x) => x.Owner == profile.Appointment);
		}
	}
}

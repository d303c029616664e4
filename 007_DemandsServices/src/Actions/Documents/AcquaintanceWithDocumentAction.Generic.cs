/*
 * Lets an employee confirm they have read a document. GetSlots picks the started acquaintance
 * slots owned by any of the employee's appointments, and all three steps use it: CanExecute offers
 * the action while one exists, FillBlank takes the first, and Validate rejects any other slot.
 * Execute signs the chosen slot with the comment and marks it Acquainted.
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
	public abstract class AcquaintanceWithDocumentAction<TDocument> : DocumentAction<AcquaintanceWithDocumentCommand, TDocument> where TDocument : Document
	{
		protected override void Execute(AcquaintanceWithDocumentCommand args, TDocument document)
		{
			AcquaintanceSlot slot = args.Slot;
            slot.Signature = args.Profile.GetSignature(args.Comment);
			slot.AcquaintanceState = AcquaintanceState.Acquainted;
		}

		protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
		{
			return GetSlots(document, profile).Any();
		}

		protected override void Validate(AcquaintanceWithDocumentCommand args, TDocument document)
		{
			if (args.Slot == null)
			{
				throw new ValidationException();
			}
			if (!GetSlots(document, args.Profile).Contains(args.Slot))
			{
				throw new ValidationException();
			}
		}

		protected override void FillBlank(AcquaintanceWithDocumentCommand command, TDocument document)
		{
			// Picks the first matching slot; offered only while one matches.
			command.Slot = GetSlots(document, command.Profile).FirstOrDefault();
		}

		private IEnumerable<AcquaintanceSlot> GetSlots(TDocument document, Profile profile)
		{
			// Matches against every appointment of the profile's employee, not only the profile's
			// current appointment, so a slot owned by another post the same person holds still
			// counts.
			return document.StartedAcquaintance().Where((AcquaintanceSlot x) => profile.Employee.Appointments.Contains(x.Owner));
		}
	}
}

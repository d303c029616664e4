/*
 * Records a verification by the acting profile on one or more implementation slots. CreateBlanks
 * gathers the started or pending verification slots the profile is a member of and groups their
 * implementation slots by Task: one command per task, and one per slot without a task. Validate
 * requires a non-empty list whose verification slots are all available to the profile. Execute
 * signs each still-unsigned implementation slot with no comment and sets it Implementing, then
 * signs its verification slot with the command's comment and marks it Verified.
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
using Solo.Toolbox.Extensions;

namespace Demands.Services.Actions.Documents
{
	public class VerifyDocumentAction : VerifyDocumentAction<Document> { }

	public abstract class VerifyDocumentAction<TDocument> : DocumentAction<VerifyDocumentCommand, TDocument>
		where TDocument : Document
	{
		protected override void Execute(VerifyDocumentCommand args, TDocument document)
		{
			foreach (ImplementationSlot slot in args.Slots)
			{
				// An unsigned implementation slot is signed first, so verifying also marks the
				// slot as being implemented.
				if(!slot.IsSigned())
				{
					slot.Signature = args.Profile.GetSignature(null);
					slot.ImplementationState = ImplementationState.Implementing;
				}

				var verificationSlot = slot.GetVerificationSlot();
				verificationSlot.Signature = args.Profile.GetSignature(args.Comment);
				verificationSlot.VerificationState = VerificationState.Verified;
			}
		}

		protected override void Validate(VerifyDocumentCommand args, TDocument document)
		{
			if (args.Slots.IsEmpty())
				throw new ValidationException();

			IEnumerable<VerificationSlot> availableSlots = GetSlots(document, args.Profile);
			// Each submitted slot is mapped to its verification slot, which must be in the
			// profile's available set. A single foreign slot rejects the whole command.
			if (args.Slots.Any(x => !availableSlots.Contains(x.GetVerificationSlot())))
				throw new ValidationException();
		}

		protected override List<VerifyDocumentCommand> CreateBlanks(TDocument document, Profile profile, DocumentCommandDelegation delegation = null)
		{
			var blanks = new List<VerifyDocumentCommand>();

			var groups = GetSlots(document, profile)
				.Select(x => x.ImplementationSlot)
				.GroupBy(x => x.Task);

			foreach (var item in groups)
			{
				var key = item.Key;

				// Slots without a task are not grouped. Three taskless slots give three blanks,
				// while three slots of one task give a single blank.
				if (key is null)
				{
					item.Select(x => CreateBlank(new[] { x })).ForEach(x => blanks.Add(x));
					continue;
				}
				else
				{
					VerifyDocumentCommand blank = CreateBlank(item);
					blanks.Add(blank);
				}
			}

			return blanks;

			VerifyDocumentCommand CreateBlank(IEnumerable<ImplementationSlot> slots) => new VerifyDocumentCommand
			{
				Document = document,
				Profile = profile,
				CommandDelegation = delegation,
				Slots = slots.ToList()
			};
		}

		/// <summary>
		/// Verification slots that are started or pending and have the profile's appointment as a
		/// member.
		/// </summary>
		protected virtual IEnumerable<VerificationSlot> GetSlots(TDocument document, Profile profile)
			=> document.StartedOrPendingVerification().Where(x => x.HasMember(profile.Appointment));
	}
}

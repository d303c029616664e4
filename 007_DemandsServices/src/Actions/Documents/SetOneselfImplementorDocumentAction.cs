using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents;

public sealed class SetOneselfImplementorDocumentAction : SetOneselfImplementorDocumentAction<Document>;

/// <summary>
/// Lets the chief of the author's org unit, or a listener of the document, take it on as an
/// implementor of their own: a new slot without a task, started with the rest of the implementation
/// (at once when the document is already approved).
/// </summary>
public abstract class SetOneselfImplementorDocumentAction<TDocument> : DocumentAction<SetOneselfImplementorDocumentCommand, TDocument>
	where TDocument : Document
{
	protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
	{
		if (!context.Permissions.Contains(ProfilePermission.SetOneselfDemandResponsible))
			return false;

		// The states the AcquaintanceWith screen offers taking on in: on approval or approved.
		if (!document.Type.AllowImplementation || !document.State.In(DocumentState.ApprovalPaused, DocumentState.Approved, DocumentState.AwaitingDispatch))
			return false;

		// One slot a person: whoever already implements the document does not take it on again.
		if (document.Implementation.Any(x => x.Owner == profile.Appointment))
			return false;

		return profile.Appointment == document.AuthorProfile.Appointment.OrgUnit.BossAppointment
			|| document.Acquaintance.Any(x => x.Owner == profile.Appointment);
	}

	protected override void Validate(SetOneselfImplementorDocumentCommand args, TDocument document)
	{
		if (!CanExecute(document, args.Profile, ProfileContexts.For(args.Profile)))
			throw new ValidationException();
	}

	protected override void Execute(SetOneselfImplementorDocumentCommand args, TDocument document)
	{
		// The new slot is written back to the command: the view handler points the follow-up
		// responsibles at it, and the note sticker tells its controllers.
		args.NewImplementationSlot = document.AddImplementationSlotIgnoringPurpose(new DocumentImplementor
		{
			Appointment = args.Profile.Appointment,
			Deadline = args.Deadline
		});
	}
}

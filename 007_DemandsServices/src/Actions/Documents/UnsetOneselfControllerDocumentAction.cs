/*
 * Removes an implementation control seat held by the acting profile's appointment. GetSeats lists
 * the document's control seats owned by that appointment, and CreateBlanks offers one command per
 * seat. Validate rejects a missing seat or one owned by anyone else, and Execute removes the
 * chosen seat through the document.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services.Exceptions;

namespace Demands.Services.Actions.Documents;

public sealed class UnsetOneselfControllerDocumentAction : UnsetOneselfControllerDocumentAction<Document>;

public abstract class UnsetOneselfControllerDocumentAction<TDocument> : DocumentAction<UnsetOneselfControllerDocumentCommand, TDocument> where TDocument : Document
{
	protected override void Execute(UnsetOneselfControllerDocumentCommand args, TDocument document)
	{
		args.Document.RemoveImplementationControl(args.Seat);
	}

	protected override List<UnsetOneselfControllerDocumentCommand> CreateBlanks(TDocument document, Profile profile, DocumentCommandDelegation? delegation = null)
	{
		return GetSeats(document, profile)
				.Select(x => new UnsetOneselfControllerDocumentCommand
				{
					Document = document,
					Profile = profile,
					CommandDelegation = delegation,
					Seat = x,
				})
				.ToList();
	}

	protected override void Validate(UnsetOneselfControllerDocumentCommand args, TDocument document)
	{
		if (args.Seat is null) throw new ValidationException();
		// Membership is checked against the current seats, so a seat already removed or owned by
		// another appointment fails.
		if (!GetSeats(document, args.Profile).Contains(args.Seat)) throw new ValidationException();
	}

	private IEnumerable<ImplementationControlSeat> GetSeats(TDocument document, Profile profile)
	{
		return document.ImplementationControl.Where(x => x.Owner == profile.Appointment);
	}
}

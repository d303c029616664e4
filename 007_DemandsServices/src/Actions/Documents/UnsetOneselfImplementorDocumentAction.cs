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

public sealed class UnsetOneselfImplementorDocumentAction : UnsetOneselfImplementorDocumentAction<Document>;

/// <summary>
/// Lets a profile give up the slot it took on itself (no receiver slot behind it, no task set by
/// anyone) while it is not yet done (a slot is signed only as it is done) and nothing has been
/// delegated on it.
/// </summary>
public abstract class UnsetOneselfImplementorDocumentAction<TDocument> : DocumentAction<UnsetOneselfImplementorDocumentCommand, TDocument>
	where TDocument : Document
{
	protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
		=> context.Permissions.Contains(ProfilePermission.UnsetOneselfDemandResponsible) && GetSlots(document, profile).Any();

	protected override void Validate(UnsetOneselfImplementorDocumentCommand args, TDocument document)
	{
		if (args.Slot is null || !GetSlots(document, args.Profile).Contains(args.Slot))
			throw new ValidationException();
	}

	protected override void Execute(UnsetOneselfImplementorDocumentCommand args, TDocument document)
	{
		document.RemoveImplementation(args.Slot);
	}

	protected override List<UnsetOneselfImplementorDocumentCommand> CreateBlanks(TDocument document, Profile profile, DocumentCommandDelegation delegation = null)
	{
		return GetSlots(document, profile)
			.Select(x => new UnsetOneselfImplementorDocumentCommand
			{
				Document = document,
				Profile = profile,
				CommandDelegation = delegation,
				Slot = x
			})
			.ToList();
	}

	private static IEnumerable<ImplementationSlot> GetSlots(TDocument document, Profile profile)
	{
		return document.Implementation
			.Where(x => x.Owner == profile.Appointment)
			.Where(x => x.ParentSlot == null && x.Task == null)
			.Where(x => x.Delegations.Count == 0)
			.Where(x => x.ImplementationState.In(ImplementationState.NotStarted, ImplementationState.Started));
	}
}

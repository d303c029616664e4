/*
 * Lets the owner of a control seat on an approved, in-execution or on-control document replace the
 * controllers granted from that seat. CreateBlanks builds one command per eligible seat, prefilled
 * with the controllers already granted from it. Validate checks the command. Execute first drops
 * granted seats whose owners are no longer listed and stores them in RemovedSeats, then adds
 * delegated seats for newly listed appointments and stores them in NewSeats. GetSeatsToRemove and
 * GetControllersToCreateSeats drive both the no-op check in Validate and the changes in Execute.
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

namespace Demands.Services.Actions.Documents;

/// <summary>
/// Действие над документом. Назначение контролеров.
/// </summary>
public abstract class SetControllersDocumentAction<TDocument> : DocumentAction<SetControllersDocumentCommand, TDocument>
	where TDocument : Document
{
	protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
	{
		if (!document.State.In(DocumentState.Approved, DocumentState.InExecution, DocumentState.OnControl))
		{
			return false;
		}

		// A seat qualifies only if it is the profile's own and every slot of its task is Pending,
		// Started or Executed; a task with no slots passes, because All is true on an empty set.
		return GetSeats(document, profile).Any();
	}

	protected override void Execute(SetControllersDocumentCommand args, TDocument document)
	{
		var removedSeats = RemoveSeats(args);
		args.Document.ImplementationControl.RemoveRange(removedSeats);
		args.RemovedSeats = removedSeats;

		var newSeats = AddSeats(args);
		args.NewSeats = newSeats;
	}

	protected override void Validate(SetControllersDocumentCommand args, TDocument document)
	{
		// A command may name at most one controller; an empty list is allowed and removes every
		// seat granted from Seat.
		if (args.Controllers.Count > 1)
		{
			throw new ValidationException();
		}

		if (args.Seat == null)
		{
			throw new ValidationException();
		}

		if (!GetSeats(document, args.Profile).Contains(args.Seat))
		{
			throw new ValidationException();
		}

		if (args.Controllers.Any(x => !x.Appointment.IsActive))
		{
			throw new ValidationException();
		}

		// Rejects naming one's own appointment as controller.
		if (args.Controllers.Any(x => x.Appointment == args.Profile.Appointment))
		{
			throw new ValidationException();
		}

		// Rejects duplicate appointments, e.g. two entries with Id 5 give a count of 2 against 1
		// distinct.
		if (args.Controllers.Count != args.Controllers.DistinctBy(x => x.Appointment.Id).Count())
		{
			throw new ValidationException();
		}

		if (args.Seat.Owner != args.Profile.Appointment)
		{
			throw new ValidationException();
		}

		// Rejects a command that would neither remove nor add a seat.
		if (GetSeatsToRemove(args).IsEmpty() && GetControllersToCreateSeats(args).IsEmpty())
		{
			throw new ValidationException();
		}
	}

	protected override List<SetControllersDocumentCommand> CreateBlanks(TDocument document, Profile profile,
		DocumentCommandDelegation delegation = null)
	{
		var resolutionSeats = GetSeats(document, profile);
		return resolutionSeats.Select(x =>
		{
			// Prefills each blank with the controllers currently granted from that seat, so an
			// unchanged submit fails the no-op check in Validate.
			var controllers = document.ImplementationControl
				.Where(s => s.GranterSeat == x)
				.Select(s => new SetControllersDocumentCommand.Controller(s))
				.ToList();

			return new SetControllersDocumentCommand
			{
				Document = document,
				Profile = profile,
				CommandDelegation = delegation,
				Seat = x,
				Controllers = controllers
			};
		}).ToList();
	}

	private IEnumerable<ImplementationControlSeat> GetSeats(TDocument document, Profile profile)
	{
		// The result is materialised so that the repeated Any and Contains calls reuse one list.
		return document
			.ImplementationControl
			.Where(x => x.Owner == profile.Appointment)
			.Where(x => document.GetImplementationTaskSlots(x.ImplementationTask)
				.All(s => s.ImplementationState.In(ImplementationState.Pending, ImplementationState.Started, ImplementationState.Executed)))
			.ToList();
	}

	private List<ImplementationControlSeat> AddSeats(SetControllersDocumentCommand args)
	{
		return GetControllersToCreateSeats(args)
			.Select(x => args.Document.AddDelegatedImplementationControlSeat(x.Appointment, args.Seat))
			.ToList();
	}

	private List<ImplementationControlSeat> RemoveSeats(SetControllersDocumentCommand args)
	{
		return GetSeatsToRemove(args)
			.SelectMany(x => args.Document.RemoveImplementationControl(x))
			.ToList();
	}

	private List<ImplementationControlSeat> GetSeatsToRemove(SetControllersDocumentCommand args)
	{
		var controllers = args.Controllers.Select(x => x.Appointment)
			.ToList();
		// Keeps the seats granted from Seat whose owner is not in the new list, e.g. granted to A
		// and B with list [B] removes A's seat.
		return args.Document.ImplementationControl
			.Where(x => x.GranterSeat == args.Seat)
			.Where(x => !controllers.Contains(x.Owner))
			.ToList();
	}

	private List<SetControllersDocumentCommand.Controller> GetControllersToCreateSeats(SetControllersDocumentCommand args)
	{
		// Compares against owners of any seat on the same task, not only those granted from Seat,
		// so an appointment already controlling the task gets no second seat.
		var existingControllers = args.Document.ImplementationControl
			.Where(x => x.ImplementationTask == args.Seat.ImplementationTask)
			.Select(x => x.Owner)
			.ToList();

		return args.Controllers
			.Where(x => !existingControllers.Contains(x.Appointment))
			.ToList();
	}
}

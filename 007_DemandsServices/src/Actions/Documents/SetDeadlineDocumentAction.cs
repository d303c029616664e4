/*
 * Lets a controller, or the granter of a delegation, change the deadline of an implementation slot
 * or delegation on a document in work. GetTasksWhereCanSetDeadline defines the permitted tasks and
 * is virtual so subclasses can widen or narrow them. CanExecute needs at least one such task,
 * CreateBlanks makes one command per task, and Validate rejects any task outside the set. The
 * non-generic class binds the action to plain Document.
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

public class SetDeadlineDocumentAction : SetDeadlineDocumentAction<Document>
{
}

/// <summary>
/// Действие над документом. Установка срока исполнения.
/// </summary>
public abstract class SetDeadlineDocumentAction<TDocument> : DocumentAction<SetDeadlineDocumentCommand, TDocument>
	where TDocument : Document
{
	protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
	{
		if (!document.Type.AllowImplementation)
		{
			return false;
		}

		if (!document.State.In(DocumentState.Approved, DocumentState.InExecution, DocumentState.OnControl))
		{
			return false;
		}

		return GetTasksWhereCanSetDeadline(document, profile).Any();
	}

	protected override void Execute(SetDeadlineDocumentCommand args, TDocument document)
	{
		var task = GetImplementationTask(args);

		// Only the date part is kept, e.g. 14:30 on a day becomes midnight of that day; a null
		// value clears the deadline.
		task.Deadline = args.NewDeadline?.Date;
	}

	protected override List<SetDeadlineDocumentCommand> CreateBlanks(TDocument document, Profile profile, DocumentCommandDelegation delegation = null)
	{
		var tasks = GetTasksWhereCanSetDeadline(document, profile).ToList();
		return tasks
			.Select(x => new SetDeadlineDocumentCommand
			{
				Document = document,
				Profile = profile,
				CommandDelegation = delegation,
				ImplementationSlot = x as ImplementationSlot,
				ImplementationDelegation = x as ImplementationDelegation
			}).ToList();
	}

	protected override void Validate(SetDeadlineDocumentCommand args, TDocument document)
	{
		var implementationTask = GetImplementationTask(args);

		if (!GetTasksWhereCanSetDeadline(args.Document, args.Profile).Contains(implementationTask))
		{
			throw new ValidationException();
		}
	}

	protected virtual IEnumerable<IImplementationTask> GetTasksWhereCanSetDeadline(Document document, Profile profile)
	{
		// For each control seat the profile owns, this takes the pending or started slots of its
		// task, plus their pending or started delegations.
		var slotTasks = document
			.ImplementationControl
			.Where(x => x.Owner == profile.Appointment)
			.SelectMany(x => document.GetImplementationTaskSlots(x.ImplementationTask))
			.Where(x => x.IsPendingOrStarted())
			.SelectMany(x => x.PendingAndStartedDelegations().Cast<IImplementationTask>().Append(x));

		// This adds delegations under any pending or started implementation whose granter is the
		// profile's appointment.
		var delegationTasks = document
			.PendingAndStartedImplementation()
			.SelectMany(x => x.PendingAndStartedDelegations())
			.Where(x => x.GetGranter() == profile.Appointment);

		return slotTasks.Union(delegationTasks).Distinct();
	}

	private static IImplementationTask GetImplementationTask(SetDeadlineDocumentCommand args)
	{
		// A delegation takes precedence over a slot when both are set.
		IImplementationTask task = args.ImplementationDelegation;
		task ??= args.ImplementationSlot;
		return task;
	}
}

/*
 * Lets the document author replace the whole implementation list of an approved document whose
 * type allows implementation. Validate requires an appointment on each implementor and unique task
 * numbers. Execute clears the current implementation and adds one slot per implementor in list
 * order. CreateBlanks reuses the profile's first saved draft when there is one. FillBlank prefills
 * a blank from the document's current implementation.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents;

public sealed class SetImplementationDocumentAction : SetImplementationDocumentAction<Document>
{
}

/// <summary>
/// Действие над документом. Создание поручения.
/// </summary>
public abstract class SetImplementationDocumentAction<TDocument> : DocumentAction<SetImplementationDocumentCommand, TDocument>
	where TDocument : Document
{
	protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
	{
		if (!document.Type.AllowImplementation)
		{
			return false;
		}

		if (!document.State.In(DocumentState.Approved))
		{
			return false;
		}

		return profile.Appointment == document.AuthorProfile.Appointment;
	}

	protected override void Execute(SetImplementationDocumentCommand args, TDocument document)
	{
		// Clearing first makes the command a full replacement, so an implementor left out of the
		// list loses its slot.
		document.RemoveImplementation();

		args.Implementors.ForEach(implementor =>
		{
			document.AddImplementationSlotIgnoringPurpose(implementor);
		});
	}

	protected override void Validate(SetImplementationDocumentCommand args, TDocument document)
	{
		foreach (var implementor in args.Implementors)
		{
			if (implementor.Appointment == null)
			{
				throw new ValidationException("Не выбран исполнитель");
			}
		}

		ValidateImplementation(args.Implementors);
	}

	private void ValidateImplementation(List<DocumentImplementor> implementors)
	{
		// Only implementors with a blank Purpose and a task with a non-blank Number are checked.
		// Equal tasks collapse first, so listing the same task twice is not a clash. Two different
		// tasks both numbered "1" form a group of 2 and fail.
		var numbers = implementors
			.Where(x => x.Purpose.IsNullOrWhiteSpace())
			.Select(x => x.Task)
			.Where(x => x != null && !x.Number.IsNullOrWhiteSpace())
			.Distinct()
			.GroupBy(x => x.Number)
			.Any(x => x.Count() > 1);
		if (numbers)
		{
			throw new ValidationException("Укажите уникальные номера задач");
		}
	}

	protected override List<SetImplementationDocumentCommand> CreateBlanks(TDocument document, Profile profile, DocumentCommandDelegation delegation = null)
	{
		var existingBlank = document.GetCommandDrafts<SetImplementationDocumentCommand>(profile).FirstOrDefault();
		if (existingBlank != null)
		{
			// A saved draft is returned as it is, so earlier edits are not overwritten by a fresh
			// blank.
			return [existingBlank];
		}

		return base.CreateBlanks(document, profile, delegation);
	}

	protected override void FillBlank(SetImplementationDocumentCommand command, TDocument document)
	{
		command.Implementors = document.Implementation.Select(x => x.ToDocumentImplementor()).ToList();
	}
}

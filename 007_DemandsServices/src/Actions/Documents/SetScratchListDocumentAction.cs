/*
 * Keeps one author's scratch list on a started document in step with a submitted set of scratches.
 * FillBlank prefills the command from the author's first unpublished list, or gives it a fresh id.
 * Validate rejects unknown attachment ids and lists that are foreign or published. Execute then
 * finds or creates the list and syncs it by scratch id. CanExecute limits all this to started
 * documents where the profile's appointment approves a started approvement slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents;

public sealed class SetScratchListDocumentAction : SetScratchListDocumentAction<Document>;

public abstract class SetScratchListDocumentAction<TDocument> : DocumentAction<SetScratchListDocumentCommand, TDocument> where TDocument : Document
{
	protected override void Execute(SetScratchListDocumentCommand args, TDocument document)
	{
		var author = args.Profile.RealEmployee;
		// The author is the profile's real employee, and a list must match both author and id;
		// with no match, a new list is created under the requested id.
		var scratchList = document.Scratches.Where(x => x.Author == author).SingleOrDefault(x => x.Id == args.ListId);
		if (scratchList is null)
		{
			scratchList = new ScratchList { Id = args.ListId, Author = author, CreateTime = SystemTime.Now };
			document.Scratches.Add(scratchList);
		}

		// Drops scratches whose id is absent from the request; ToList materializes them first so
		// removal does not change the collection while it is still being enumerated.
		scratchList.Scratches.ExceptBy(args.Scratches, x => x.Id, x => x.Id).ToList().ForEach(x => scratchList.Scratches.Remove(x));

		// Adds requested scratches whose id is not yet present. Example: list {A,B} with request
		// {B,C} removes A, adds C and leaves B as it was, even if its attachment differs. ExceptBy
		// yields distinct keys, so a repeated id is added once.
		args.Scratches.ExceptBy(scratchList.Scratches, x => x.Id, x => x.Id).ForEach(x =>
			{
				if (x.AttachmentId.HasValue)
				{
					var attachment = document.GetAttachment(x.AttachmentId.Value);
					scratchList.AddAttachmentScratch(x.Id, attachment);
				}
				else
				{
					scratchList.AddDocumentScratch(x.Id);
				}
			});
	}


	protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
	{
		if (document.State != DocumentState.Started) return false;
		var slots = GetSlots(document, profile);
		return slots.Any();
	}

	protected override void Validate(SetScratchListDocumentCommand args, TDocument document)
	{
		var author = args.Profile.RealEmployee;

		var attachments = args.Scratches.Where(x => x.AttachmentId.HasValue).Select(x => x.AttachmentId.Value);
		var allAttachments = document.GetAllAttachments(true).Select(x => x.Id).ToHashSet();

		foreach (var x in attachments)
		{
			if (!allAttachments.Contains(x))
			{
				throw new ValidationException("Такого вложения не существует в документе");
			}
		}


		var scratchList = args.Document.Scratches.SingleOrDefault(x => x.Id == args.ListId);
		if (scratchList is not null)
		{
			if (scratchList.Author != author)
			{
				throw new ValidationException("Данный лист пренадлежит другому пользователю");
			}

			if (scratchList.IsPublished)
			{
				throw new ValidationException("Данный лист опубликован, его нельзя редактировать");
			}
		}
	}

	protected override void FillBlank(SetScratchListDocumentCommand command, TDocument document)
	{
		var author = command.Profile.RealEmployee;

		// Example: an author with one published and one unpublished list gets the unpublished
		// list's id and its scratches copied in; with no unpublished list, the command gets a new
		// Guid and an empty scratch set.
		var scratchList = document.Scratches.Where(x => x.Author == author).FirstOrDefault(x => !x.IsPublished);
		if (scratchList is null)
		{
			command.ListId = Guid.NewGuid();
			return;
		}

		command.ListId = scratchList.Id;
		scratchList.Scratches.Select(x => new SetScratchListDocumentCommand.Scratch
		{
			Id = x.Id,
			AttachmentId = x.Attachment?.Id
		}).ForEach(command.Scratches.Add);
	}

	protected IEnumerable<ApprovementSlot> GetSlots(TDocument document, Profile profile)
	{
		return document.StartedApprovement().Where(x => x.GetApprover() == profile.Appointment);
	}
}

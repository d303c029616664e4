/*
 * Adds implementation slots to a document, one per implementor on the command. Validate needs a
 * non-empty implementor list, and each entry needs a deadline, an appointment and a task with a
 * non-empty title. The first gap throws a ValidationException. Execute turns each implementor into
 * a slot and keeps the list on the command. CreateBlanks and FillBlank both reuse the profile's
 * first saved draft of this command, so an unfinished form is picked up again.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services.Attachments;
using Demands.Services.Exceptions;
using Demands.Core;
using Demands.Core.Model.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Services.Actions.Documents
{
	/// <summary>
	/// Non-generic form bound to the plain Document type.
	/// </summary>
	public sealed class AddImplementationDocumentAction : AddImplementationDocumentAction<Document>
	{
	}

	public abstract class AddImplementationDocumentAction<TDocument> : DocumentAction<AddImplementationDocumentCommand, TDocument>
		where TDocument : Document
	{

		private IAttachmentService Attachments => Service<IAttachmentService>.GetInstance();

		protected override void Validate(AddImplementationDocumentCommand args, TDocument document)
		{
			if (args.Implementors.IsEmpty())
			{
				throw new ValidationException();
			}

			foreach (DocumentImplementor implementor in args.Implementors)
			{
				if (!implementor.Deadline.HasValue)
				{
					throw new ValidationException();
				}

				if (implementor.Appointment == null)
				{
					throw new ValidationException();
				}

				if (implementor.Task == null || implementor.Task.Title.IsNullOrEmpty())
				{
					throw new ValidationException();
				}
			}
		}

		protected override void Execute(AddImplementationDocumentCommand args, TDocument document)
		{
			// The slots added here are what the access and push triggers of this command read.
			args.AddedImplementationSlots = args.Implementors.Select(document.AddImplementationSlotIgnoringPurpose).ToList();
		}

		protected override void FillBlank(AddImplementationDocumentCommand command, TDocument document)
		{
			// Reads drafts from the command's own document. When there is none, the command keeps
			// whatever Id and implementors it already had.
			AddImplementationDocumentCommand blank = command.Document.GetCommandDrafts<AddImplementationDocumentCommand>(command.Profile).FirstOrDefault();
			if (blank != null)
			{
				// Copies the draft's Id along with its implementors, so the filled command carries
				// the draft's identity.
				command.Id = blank.Id;
				command.Implementors = blank.Implementors;
			}
		}

		protected override List<AddImplementationDocumentCommand> CreateBlanks(TDocument document, Profile profile,
			DocumentCommandDelegation delegation = null)
		{
			AddImplementationDocumentCommand draft = document.GetCommandDrafts<AddImplementationDocumentCommand>(profile).FirstOrDefault();
			if (draft != null)
			{
				return new List<AddImplementationDocumentCommand> { draft };
			}

			// With no draft saved for this profile, the base blanks are used.
			return base.CreateBlanks(document, profile, delegation);
		}

	}

}

/*
 * Prepares and runs the "accept" action on a document, together with up to three optional
 * follow-up commands: take in work, set responsibles and add to control. When the draft is built,
 * FillDraft works out each follow-up from the accept command, leaving it null when its conditions
 * fail, and picks the button title from the slot's purpose. On submit, the view DTO is converted
 * back into an AcceptDocumentCommand and run first. Then each follow-up the client left non-null
 * is converted against the same document and run, in a fixed order. The non-generic class binds
 * the generic handler to the base DTO and Document types.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Commands.Documents;
using Demands.Services;
using Demands.Services.Actions.Documents;
using Demands.Services.Profiles;
using Demands.Services.Extensions;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Documents;

namespace Demands.Application.View.CommandHandlers
{
	/// <summary>
	/// Concrete handler that uses AcceptDocumentCommandViewDTO and Document; derived handlers can
	/// subclass the generic form to supply richer DTO or document types.
	/// </summary>
	public class AcceptDocumentCommandViewHandler : AcceptDocumentCommandViewHandler<AcceptDocumentCommandViewDTO, Document>
	{
		public AcceptDocumentCommandViewHandler(IUserService userService, IDocumentService documentService)
			: base(userService, documentService) { }
	}

	/// <summary>
	/// The new() constraint on the DTO type lets the base handler create an empty draft that
	/// FillDraft then populates.
	/// </summary>
	public abstract class AcceptDocumentCommandViewHandler<TAcceptCommandViewDTO, TDocument> : DocumentCommandViewHandler<AcceptDocumentCommand, TAcceptCommandViewDTO, TDocument>
		where TAcceptCommandViewDTO : AcceptDocumentCommandViewDTO, new()
		where TDocument : Document
	{
		protected AcceptDocumentCommandViewHandler(IUserService userService, IDocumentService documentService)
			: base(userService, documentService)
		{ }

		/// <summary>
		/// Each follow-up property stays null unless its command is currently allowed, which is how
		/// the client learns which follow-ups to offer.
		/// </summary>
		protected override void FillDraft(TAcceptCommandViewDTO draft, AcceptDocumentCommand command)
		{
			// The null-conditional leaves AddToControlCommand null whenever no nested
			// add-to-control command is produced.
			draft.AddToControlCommand = command.CreateNestedCommand2<AddToControlDocumentCommand>()?.ToViewDTO<AddToControlDocumentCommandViewDTO>();
			draft.TakeInWorkCommand = GetTakeInWork(command);
			draft.SetResponsiblesCommand = GetSetResponsibles(command);
			// The "ReceiverApproving" slot purpose selects the first fixed title; every other
			// purpose gets the second.
			draft.CommandTitle = command.Slot.Purpose == "ReceiverApproving" ? "Принять" : "Подписать";
		}

		protected sealed override async Task ExecuteAsync(TAcceptCommandViewDTO viewDTO, TDocument document, CancellationToken ct)
		{
			// Rebuilds the domain command from the submitted DTO, bound to the document that was
			// already loaded.
			var command = viewDTO.FromViewDTO<AcceptDocumentCommand>(document);

			await ExecuteAsync(viewDTO, command, document);
		}

		/// <summary>
		/// The accept command runs before any follow-up, so if it throws, none of the follow-ups
		/// run. Each follow-up is awaited in turn rather than run in parallel.
		/// </summary>
		protected virtual async Task ExecuteAsync(TAcceptCommandViewDTO viewDTO, AcceptDocumentCommand command, TDocument document)
		{
			await DocumentService.ExecuteCommand(command);

			if (viewDTO.TakeInWorkCommand != null)
			{
				var takeInWorkCommand = viewDTO.TakeInWorkCommand.FromViewDTO(document);
				await DocumentService.ExecuteCommand(takeInWorkCommand);
			}

			if (viewDTO.SetResponsiblesCommand != null)
			{
				var setResponsiblesCommand = viewDTO.SetResponsiblesCommand.FromViewDTO<SetResponsiblesDocumentCommand>(document);
				// The granter delegation is set here from the slot's implementation delegations
				// for the accepting profile's appointment. It is null when that appointment has no
				// delegation.
				setResponsiblesCommand.GranterDelegation = command.Slot.GetImplementation().GetDelegations(command.Profile.Appointment).FirstOrDefault();
				await DocumentService.ExecuteCommand(setResponsiblesCommand);
			}

			if (viewDTO.AddToControlCommand != null)
			{
				var addToControlCommand = viewDTO.AddToControlCommand.FromViewDTO(document);
				await DocumentService.ExecuteCommand(addToControlCommand);
			}
		}

		/// <summary>
		/// Runs the checks in order and returns null at the first one that fails. The checks are: a
		/// take-in-work action exists, the permission is held, the document type allows
		/// implementation, there is more than one receiver approval, the slot is a receiver slot,
		/// delegation passes, and an implementation slot exists.
		/// </summary>
		private TakeInWorkDocumentCommandViewDTO GetTakeInWork(AcceptDocumentCommand acceptCommand)
		{
			var document = acceptCommand.Document;
			var profile = acceptCommand.Profile;

			var profileContext = ProfileContexts.For(profile);

			var action = DocumentService.GetActionFor<TakeInWorkDocumentCommand>(document, profile);

			if (action is null)
				return null;

			if (!profileContext.Permissions.Contains(ProfilePermission.TakeInWork))
				return null;

			if (!document.Type.AllowImplementation)
				return null;

			// Needs at least two started approvements with purpose "ReceiverApproving". With
			// exactly one such approvement, the take-in-work follow-up is not offered.
			if (document.StartedApprovement().Count(x => x.Purpose == "ReceiverApproving") <= 1)
				return null;

			if (acceptCommand.Slot.Purpose != "ReceiverApproving")
				return null;

			if (!acceptCommand.CanPassDelegation<TakeInWorkDocumentCommand>())
				return null;

			// The take-in-work command acts on the slot's implementation, not on the approval
			// slot, so a missing implementation means there is nothing to offer.
			var slot = acceptCommand.Slot.GetImplementation();
			if (slot is null)
				return null;

			var takeInWorkCommand = new TakeInWorkDocumentCommand
			{
				CommandDelegation = acceptCommand.CommandDelegation,
				Document = document,
				Profile = profile,
				Slot = slot,
			};

			return takeInWorkCommand.ToViewDTO<TakeInWorkDocumentCommandViewDTO>();
		}

		/// <summary>
		/// Uses the same null-on-first-failure pattern as GetTakeInWork. Here, however, every
		/// started approvement must be a receiver approval, and the action must support FillBlank.
		/// </summary>
		private SetResponsiblesDocumentCommandViewDTO GetSetResponsibles(AcceptDocumentCommand acceptCommand)
		{
			var document = acceptCommand.Document;
			var profile = acceptCommand.Profile;

			if (!ProfileContexts.For(profile).Permissions.Contains(ProfilePermission.SetResponsibles))
				return null;

			if (!document.Type.AllowImplementation)
				return null;

			// All is true for an empty sequence, so a document with no started approvements passes
			// this check. Two receiver approvements plus one of another purpose fail it.
			if (!document.StartedApprovement().All(x => x.Purpose == "ReceiverApproving"))
				return null;

			if (acceptCommand.Slot.Purpose != "ReceiverApproving")
				return null;

			// The cast yields null both when no action exists and when the action is not an
			// ISetResponsiblesDocumentAction; either case suppresses the follow-up.
			var action = DocumentService.GetActionFor<SetResponsiblesDocumentCommand>(document, profile) as ISetResponsiblesDocumentAction;
			if (action is null)
				return null;

			if (!acceptCommand.CanPassDelegation<SetResponsiblesDocumentCommand>())
				return null;

			var slot = acceptCommand.Slot.GetImplementation();
			if (slot is null)
				return null;

			// AutoImplement is preset to true for a set-responsibles command offered during
			// acceptance.
			var setResponsiblesCommand = new SetResponsiblesDocumentCommand
			{
				CommandDelegation = acceptCommand.CommandDelegation,
				Document = document,
				Profile = profile,
				Slot = acceptCommand.Slot.GetImplementation(),
				AutoImplement = true,
			};

			// The action fills in the command's defaults for this slot before it is turned into a
			// view DTO.
			action.FillBlank(setResponsiblesCommand, slot);

			return setResponsiblesCommand.ToViewDTO<SetResponsiblesDocumentCommandViewDTO>();
		}
	}
}

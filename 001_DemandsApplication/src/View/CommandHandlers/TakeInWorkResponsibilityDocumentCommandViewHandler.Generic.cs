/*
 * Drafts and runs the take-in-work-responsibility command on a document together with optional
 * follow-up commands. FillDraft precomputes each follow-up the profile may run as a nested view
 * DTO: set responsibles, acquaintance, mark as ready and implement. Each is null when not allowed,
 * and two insist flags are added. ExecuteAsync runs the main command and only those follow-ups
 * that are non-null in the submitted DTO. Implement and mark-as-ready exclude each other, chosen
 * by the delegation's AllowImplement.
 */
using Demands.Core.Model.Profiles;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.WellKnown;
using Demands.Services;
using Demands.Services.Actions.Documents;
using Demands.Services.Extensions;
using Demands.Services.Profiles;
using System;
using System.Linq;

namespace Demands.Application.View.CommandHandlers
{
	public abstract class TakeInWorkResponsibilityDocumentCommandViewHandler<TDocument>
		: DocumentCommandViewHandler<TakeInWorkResponsibilityDocumentCommand, TakeInWorkResponsibilityDocumentCommandViewDTO, TDocument>
		where TDocument : Document
	{
		/// <summary>
		/// Each follow-up is null when its permission, action or delegation check fails; the two
		/// insist flags call the matching getter again, so those getters run twice per draft.
		/// </summary>
		protected override void FillDraft(TakeInWorkResponsibilityDocumentCommandViewDTO draft, TakeInWorkResponsibilityDocumentCommand command)
		{
			draft.SetResponsiblesCommand = GetSetResponsibles(command);
			draft.AcquaintanceWithCommand = GetAcquaintanceWith(command);
			draft.MarkAsReadyForImplementCommand = GetMarkAsReadyForImplement(command);
			draft.InsistOnMarkingAsReadyForImplement = GetInsistOnMarkingAsReadyForImplement(command);
			draft.ImplementCommand = GetImplement(command);
			draft.InsistOnImplementing = GetInsistOnImplementing(command);
		}

		protected override async Task ExecuteAsync(TakeInWorkResponsibilityDocumentCommandViewDTO viewDTO, TDocument document, CancellationToken ct)
		{
			// Order matters: acquaintance runs first, then take-in-work, whose Delegation is read
			// afterwards for set responsibles, then implement or mark as ready.
			if (viewDTO.AcquaintanceWithCommand != null)
			{
				var command = viewDTO.AcquaintanceWithCommand.FromViewDTO(document);
				await DocumentService.ExecuteCommand(command);
			}

			var takeInWorkResponsibilityCommand = viewDTO.FromViewDTO<TakeInWorkResponsibilityDocumentCommand>(document);
			await DocumentService.ExecuteCommand(takeInWorkResponsibilityCommand);

			if (viewDTO.SetResponsiblesCommand != null)
			{
				var setResponsibles = viewDTO.SetResponsiblesCommand.FromViewDTO<SetResponsiblesDocumentCommand>(document);
				// Set responsibles is granted through the delegation held by the take-in-work
				// command, so it must come after that command has executed.
				setResponsibles.GranterDelegation = takeInWorkResponsibilityCommand.Delegation;
				await DocumentService.ExecuteCommand(setResponsibles);
			}

			// Implement takes precedence; mark as ready runs only when no implement DTO was sent,
			// so at most one of the two executes.
			if (viewDTO.ImplementCommand != null)
			{
				var implement = viewDTO.ImplementCommand.FromViewDTO(document);
				await DocumentService.ExecuteCommand(implement);
			}
			else if (viewDTO.MarkAsReadyForImplementCommand != null)
			{
				var markAsReadyForImplement = viewDTO.MarkAsReadyForImplementCommand.FromViewDTO(document);
				await DocumentService.ExecuteCommand(markAsReadyForImplement);
			}
		}

		/// <summary>
		/// Four checks, each returning null on failure: the profile's permission, an available
		/// action, a delegation that can pass to the nested command, and an action implementing
		/// ISetResponsiblesDocumentAction.
		/// </summary>
		protected SetResponsiblesDocumentCommandViewDTO GetSetResponsibles(TakeInWorkResponsibilityDocumentCommand takeInWorkCommand)
		{
			var document = takeInWorkCommand.Document;
			var profile = takeInWorkCommand.Profile;

			if (!ProfileContexts.For(profile).Permissions.Contains(ProfilePermission.SetResponsibles))
				return null;

			if (DocumentService.GetActionFor<SetResponsiblesDocumentCommand>(document, profile) == null)
				return null;

			if (!takeInWorkCommand.CanPassDelegation<SetResponsiblesDocumentCommand>())
				return null;

			if (!(DocumentService.GetActionFor<SetResponsiblesDocumentCommand>(document, profile) is ISetResponsiblesDocumentAction action))
				return null;

			var command = new SetResponsiblesDocumentCommand
			{
				CommandDelegation = takeInWorkCommand.CommandDelegation,
				Document = document,
				Profile = profile,
				Slot = takeInWorkCommand.Slot,
				AutoImplement = true
			};

			// The action completes the new command from the take-in-work slot before the command
			// becomes a view DTO.
			action.FillBlank(command, takeInWorkCommand.Slot);

			return command.ToViewDTO<SetResponsiblesDocumentCommandViewDTO>();
		}

		protected AcquaintanceWithDocumentCommandViewDTO GetAcquaintanceWith(TakeInWorkResponsibilityDocumentCommand parentCommand)
		{
			// The parent command builds the nested acquaintance command; null means none applies,
			// and a missing document or profile maps to Guid.Empty ids.
			var command = (AcquaintanceWithDocumentCommand)parentCommand.CreateNestedCommand2<AcquaintanceWithDocumentCommand>();
			if (command == null)
				return null;

			return new AcquaintanceWithDocumentCommandViewDTO
			{
				Id = command.Id,
				CommandDelegation = command.CommandDelegation?.ToViewDTO(),
				DocumentId = command.Document?.Id ?? Guid.Empty,
				Profile = command.Profile?.ToViewDTO(),
				ProfileId = command.Profile?.Id ?? Guid.Empty,
				Slot = command.Slot?.ToViewDTO(),
				Comment = command.Comment
			};
		}

		protected MarkAsReadyForImplementDocumentCommandViewDTO GetMarkAsReadyForImplement(TakeInWorkResponsibilityDocumentCommand parentCommand)
		{
			var document = parentCommand.Document;
			var profile = parentCommand.Profile;

			// Mark as ready is offered only when the delegation does not allow implementing;
			// GetImplement uses the opposite test, so at most one of the two drafts is non-null.
			if (parentCommand.Delegation.AllowImplement)
				return null;

			if (!ProfileContexts.For(profile).Permissions.Contains(ProfilePermission.ImplementDocument))
				return null;

			if (DocumentService.GetActionFor<MarkAsReadyForImplementDocumentCommand>(document, profile) == null)
				return null;

			if (!parentCommand.CanPassDelegation<MarkAsReadyForImplementDocumentCommand>())
				return null;

			var command = new MarkAsReadyForImplementDocumentCommand
			{
				CommandDelegation = parentCommand.CommandDelegation,
				Document = document,
				Profile = profile,
				Slot = parentCommand.Slot,
				Delegation = parentCommand.Delegation
			};

			return command.ToViewDTO<MarkAsReadyForImplementDocumentCommandViewDTO>();
		}

		protected bool? GetInsistOnMarkingAsReadyForImplement(TakeInWorkResponsibilityDocumentCommand parentCommand)
		{
			var draft = GetMarkAsReadyForImplement(parentCommand);

			// Null when mark as ready is unavailable; otherwise true only when the profile's real
			// employee id equals one fixed id from Employees.
			return draft != null
				? parentCommand.Profile.RealEmployee.Id == Employees.DrobyshevaTVId
				: (bool?)null;
		}

		private ImplementDocumentCommandViewDTO GetImplement(TakeInWorkResponsibilityDocumentCommand parentCommand)
		{
			var document = parentCommand.Document;
			var profile = parentCommand.Profile;

			if (!parentCommand.Delegation.AllowImplement)
				return null;

			if (!ProfileContexts.For(profile).Permissions.Contains(ProfilePermission.ImplementDocument))
				return null;

			if (DocumentService.GetActionFor<ImplementDocumentCommand>(document, profile) == null)
				return null;

			if (!parentCommand.CanPassDelegation<ImplementDocumentCommand>())
				return null;

			var command = new ImplementDocumentCommand
			{
				CommandDelegation = parentCommand.CommandDelegation,
				Document = document,
				Profile = profile,
				Slot = parentCommand.Slot
			};

			return command.ToViewDTO<ImplementDocumentCommandViewDTO>();
		}

		private bool? GetInsistOnImplementing(TakeInWorkResponsibilityDocumentCommand parentCommand)
		{
			var draft = GetImplement(parentCommand);

			// Same rule as the mark-as-ready flag, applied to the implement draft.
			return draft != null
				? parentCommand.Profile.RealEmployee.Id == Employees.DrobyshevaTVId
				: (bool?)null;
		}

		public TakeInWorkResponsibilityDocumentCommandViewHandler(IUserService userService, IDocumentService documentService)
			: base(userService, documentService)
		{
		}
	}
}

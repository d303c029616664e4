/*
 * View handler for the deadline postponement request command; its draft carries, as a view DTO,
 * the person who decides on the postponement.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application.View.CommandHandlers.Documents
{
	public class RequestDeadlinePostponementDocumentCommandViewHandler
		: DocumentCommandViewHandler<RequestDeadlinePostponementDocumentCommand, RequestDeadlinePostponementDocumentCommandViewDTO>
	{
		public RequestDeadlinePostponementDocumentCommandViewHandler(IUserService userService, IDocumentService documentService) : base(userService, documentService)
		{
		}

		protected override void FillDraft(RequestDeadlinePostponementDocumentCommandViewDTO draft, RequestDeadlinePostponementDocumentCommand command)
		{
			// The decision maker comes from the command's implementation delegation when there is
			// one and it yields a value, otherwise from the implementation slot.
			var decisionMaker =
				command.ImplementationDelegation?.GetDeadlinePostponementDecisionMaker() ??
				command.ImplementationSlot?.GetDeadlinePostponementDecisionMaker();
			draft.DecisionMaker = decisionMaker.ToViewDTO();
		}
	}
}

using Demands.Application.View.DTO.Queries;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Actions.Documents;
using Demands.Services.Extensions;

namespace Demands.Application.View.QueryHandlers;

/// <summary>
/// The blank of a new document answering this one: of the same type, linked to it as its request
/// (the save and register handlers then link the request back) and addressed to the request's
/// author where the author may receive it. Offered to those who may give an answer to the
/// request.
/// </summary>
public class GetAnswerBlankQueryViewHandler : DocumentQueryViewHandler<GetAnswerBlankQueryViewDTO>
{
    private readonly DocumentRequestViewService documentRequestViewService;

    public GetAnswerBlankQueryViewHandler(IDocumentService documentService, IUserService userService, DocumentRequestViewService documentRequestViewService)
        : base(documentService, userService)
    {
        this.documentRequestViewService = documentRequestViewService;
    }

    protected override bool CanExecute(Document document, Profile profile)
    {
        return DocumentService.GetCommandsBlanksFor<SetAnswerDocumentCommand>(document, profile).Any();
    }

    protected override async Task<object> ExecuteAsync(GetAnswerBlankQueryViewDTO query, Document document, CancellationToken ct)
    {
        var profile = User.Profile;
        var blank = document.Type.CreateDraft(profile);
        blank.Request = document.ToInfo();

        var requester = document.AuthorProfile.Appointment;
        if (blank.Type.SendAction is SendToApprovementDocumentAction sendAction && sendAction.ValidateReceiver(requester, profile, out _))
        {
            blank.RemoveImplementation();
            blank.AddImplementationSlot(blank.AddReceiverApprovementSlot(requester, 1));
        }

        return await documentRequestViewService.GetBlankAsync(blank);
    }
}

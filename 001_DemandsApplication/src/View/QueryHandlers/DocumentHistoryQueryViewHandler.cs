using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Queries;
using Demands.Core.Model.Documents;
using Demands.Services;

namespace Demands.Application.View.QueryHandlers;

/// <summary>
/// The history of a document, oldest step first, for everyone who has access to it.
/// </summary>
public class DocumentHistoryQueryViewHandler : DocumentQueryViewHandler<DocumentHistoryQueryViewDTO>
{
    public DocumentHistoryQueryViewHandler(IDocumentService documentService, IUserService userService)
        : base(documentService, userService)
    {
    }

    protected override object Execute(DocumentHistoryQueryViewDTO query, Document document)
    {
        return document.History
            .OrderBy(x => x.Date)
            .Select(x => new DocumentHistoryItemViewDTO
            {
                Id = x.Id,
                Date = x.Date,
                Profile = x.Profile.ToViewDTO(),
                CommandName = x.Command.GetType().Name,
                DocumentSnapshotId = x.DocumentSnapshotId
            })
            .ToList();
    }
}

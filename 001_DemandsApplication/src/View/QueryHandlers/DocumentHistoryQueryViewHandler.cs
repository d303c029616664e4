using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Queries;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.NoteStickers;

namespace Demands.Application.View.QueryHandlers;

/// <summary>
/// The history of a document, oldest step first, for everyone who has access to it; each step with
/// the activity text that the reader's profile history would give it.
/// </summary>
public class DocumentHistoryQueryViewHandler : DocumentQueryViewHandler<DocumentHistoryQueryViewDTO>
{
    private readonly INoteStickerService _noteStickerService;

    public DocumentHistoryQueryViewHandler(IDocumentService documentService, IUserService userService, INoteStickerService noteStickerService)
        : base(documentService, userService)
    {
        _noteStickerService = noteStickerService;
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
                SubTitle = _noteStickerService.GetText(new ProfileHistoryItem(document)
                {
                    Receiver = User.Profile, Initiator = x.Profile, DocumentHistoryItem = x, Date = x.Date, Type = x.Command.GetType().Name
                }),
                DocumentSnapshotId = x.DocumentSnapshotId
            })
            .ToList();
    }
}

using Demands.Application.View.DTO.Queries.Discussion;
using Demands.Core.Configurations;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.Exceptions;

namespace Demands.Application.View.QueryHandlers.Documents;

/// <summary>
/// Downloads an attachment of a discussion message of the document, in the modes an attachment of
/// the document itself has; only from a message the profile can see. Its queries go with each
/// message, so the document offers no draft of its own.
/// </summary>
public class DownloadDiscussionAttachmentQueryViewHandler : DownloadAttachmentBaseQueryViewHandler<DownloadDiscussionAttachmentQueryViewDTO, Document>
{
    private readonly IDiscussionService discussionService;
    private readonly IDiscussionDataService discussionDataService;

    public DownloadDiscussionAttachmentQueryViewHandler(
        IDocumentService documentService,
        IUserService userService,
        IFileConverter fileConverter,
        WatermarkConfiguration config,
        IAttachmentService attachmentService,
        IDiscussionService discussionService,
        IDiscussionDataService discussionDataService)
        : base(documentService, userService, fileConverter, config, attachmentService)
    {
        this.discussionService = discussionService;
        this.discussionDataService = discussionDataService;
    }

    public override IReadOnlyCollection<DownloadDiscussionAttachmentQueryViewDTO> GetDrafts(Document document) => [];

    protected override async Task<object> ExecuteAsync(DownloadDiscussionAttachmentQueryViewDTO query, Document document, DocumentDetails details, CancellationToken ct)
    {
        if (discussionService.GetAccessible(details).All(x => x.Id != query.DiscussionMessageId))
        {
            throw new EntityNotFoundException("Сообщение обсуждения не найдено");
        }

        var message = (await discussionDataService.Get(query.DiscussionMessageId)).FromDataDTO();
        var attachment = message.Attachments.SingleOrDefault(x => x.Id == query.AttachmentId);

        Validate(query, attachment == null ? null : CreateDraft(attachment, document, User.Profile));

        return await Download(attachment!, query.DownloadMode, document, ct) ?? throw new EntityNotFoundException();
    }
}

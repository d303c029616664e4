/*
 * Builds and serves the downloadable attachments of a document that the current user may access.
 * ExecuteAsync and GetDrafts both first resolve the user's profile through an access check, then
 * call GetDraftByAttachment to map each attachment to a draft DTO listing its download modes.
 * GetDrafts returns just those drafts. ExecuteAsync takes the entry whose attachment id matches
 * the query, validates it and downloads the file in the requested mode. An empty download result
 * becomes EntityNotFoundException.
 */
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.View.DTO.Queries;
using Demands.Common;
using Demands.Core.Configurations;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;

namespace Demands.Application.View.QueryHandlers.Documents;

public class DownloadAttachmentQueryViewHandler : DownloadAttachmentQueryViewHandler<Document>
{
    public DownloadAttachmentQueryViewHandler(
        IDocumentService documentService, 
        IUserService userService, 
        IFileConverter fileConverter,
        IAttachmentService attachmentService,
        WatermarkConfiguration config) 
        : base(documentService, userService, fileConverter, config, attachmentService)
    {
    }
}

public abstract class DownloadAttachmentQueryViewHandler<TDocument> : DownloadAttachmentBaseQueryViewHandler<DownloadAttachmentQueryViewDTO, TDocument>
    where TDocument : Document
{
    protected DownloadAttachmentQueryViewHandler(IDocumentService documentService, 
        IUserService userService, 
        IFileConverter fileConverter, 
        WatermarkConfiguration config, 
        IAttachmentService attachmentService) 
        : base(documentService, userService, fileConverter, config, attachmentService)
    {
    }

    protected override async Task<object> ExecuteAsync(DownloadAttachmentQueryViewDTO query, TDocument document, CancellationToken ct)
    {
        var profile = document.GetProfileAndEnsureAccess(User);
        
        // Attachment ids in the map are unique (see GetDraftByAttachment), so at most one entry
        // can match.
        var (attachment, dto) = GetDraftByAttachment(document, profile).SingleOrDefault(x => x.Key.Id == query.AttachmentId);
        
        Validate(query, dto);
        
        var attachmentFile = await Download(attachment, query.DownloadMode, document, ct);
        if (attachmentFile is null)
        {
            throw new EntityNotFoundException();
        }

        return attachmentFile;
    }

    /// <summary>
    /// Sealed so that subclasses change the draft list only by overriding GetDraftByAttachment,
    /// which ExecuteAsync also uses.
    /// </summary>
    public sealed override IReadOnlyCollection<DownloadAttachmentQueryViewDTO> GetDrafts(TDocument document)
    {
        var profile = document.GetProfileAndEnsureAccess(User);

        return GetDraftByAttachment(document, profile).Values;
    }

    /// <summary>
    /// Deleted attachments are included. DistinctBy keeps the first attachment seen for each id.
    /// Only these attachments can get the "verified" mode, and only when CanDownloadVerified allows
    /// it.
    /// </summary>
    protected virtual Dictionary<Attachment, DownloadAttachmentQueryViewDTO> GetDraftByAttachment(TDocument document, Profile profile)
    {
        var attachments = document
            .GetAllAttachments(withDeleted: true)
            .DistinctBy(x => x.Id)
            .ToList();
        
        var draftByAttachment = attachments
            .ToDictionary(x => x, x =>
            {
                var draft = CreateDraft(x, document, profile);
                if (CanDownloadVerified(x, document, profile))
                {
                    draft.AvailableDownloadModes.Add("verified");
                }
                
                return draft;
            });
        
        // Attachments present only in the diff snapshot are added with a plain draft and no
        // verified check. ExceptBy drops ids already mapped, and TryAdd never overwrites an
        // existing entry.
        var ldmDocument = document.GetDiffSnapshot(UserService.GetHolders());
        ldmDocument?.Attachments
            .ExceptBy(attachments, x => x.Id)
            .ForEach(x => draftByAttachment.TryAdd(x, CreateDraft(x, document, profile)));

        return draftByAttachment;
    }
}

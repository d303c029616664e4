using Demands.Application.View.DTO.Queries;
using Demands.Core.Exceptions;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.RegistrationDocuments;
using Demands.Services;
using Demands.Services.DocumentParts;
using Demands.Services.Extensions;
using Demands.Services.Templates;

namespace Demands.Application.View.QueryHandlers;

public class DownloadDocumentHTMLQueryViewHandler : DocumentQueryViewHandler<DownloadDocumentHTMLQueryViewDTO>
{
    private readonly IDocumentTemplateService documentTemplateService;
    private readonly DocumentPartResolver partProvider;

    public DownloadDocumentHTMLQueryViewHandler(IDocumentService documentService, IUserService userService, IDocumentTemplateService documentTemplateService, DocumentPartResolver partProvider)
        : base(documentService, userService)
    {
        this.documentTemplateService = documentTemplateService;
        this.partProvider = partProvider;
    }

    /// <summary>
    /// Admin only, so this handler ignores the profile's own permissions on the document.
    /// </summary>
    protected override bool CanExecute(Document document, Profile profile)
    {
        return UserService.IsAdmin();
    }

    protected override async Task<object> ExecuteAsync(DownloadDocumentHTMLQueryViewDTO query, Document document, CancellationToken ct)
    {
        var profile = document.GetProfileAndEnsureAccess(User);
        if (query.IsDraft)
        {
            // Draft mode renders the profile's edited copy of the document when one exists and
            // fails if the lookup returns null.
            document = await document.GetEditedCopyOrSelf(profile) ?? throw new InvalidOperationException();
        }
        var template = partProvider.ResolveDocumentTemplate(document);
        template.AddAcquaintance = query.AddAcquaintance;
        template.AddImplementation = query.AddImplementation;
        template.AddOutgoingCorrespondenceApprovementList = query.AddOutgoingCorrespondenceApprovementList;
        return await documentTemplateService.GetPdfAsync(template, ct);
    }
}

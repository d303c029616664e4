/*
 * Builds the embedded view for the current user's profile. The view holds the document's view DTO,
 * the signature slot list types the service allows, and then only the lists whose types appear
 * among them. The base DocumentQueryViewHandler supplies the document and User.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries;
using Demands.Core.Model.Documents;
using Demands.Services;

namespace Demands.Application.View.QueryHandlers;

/// <summary>
/// The short view of a document shown inside another screen: the document and those of its
/// approvement, acquaintance and implementation lists that the profile may see.
/// </summary>
public class GetEmbeddedDocumentViewQueryHandler : DocumentQueryViewHandler<GetEmbeddedDocumentViewQueryDTO>
{
    private readonly ISignatureSlotListViewService signatureSlotListService;

    public GetEmbeddedDocumentViewQueryHandler(IDocumentService documentService, IUserService userService, ISignatureSlotListViewService signatureSlotListService)
        : base(documentService, userService)
    {
        this.signatureSlotListService = signatureSlotListService;
    }

    protected override object Execute(GetEmbeddedDocumentViewQueryDTO query, Document document)
    {
        // The same profile is used for the type list and for each list, so the lists fetched match
        // the types reported.
        var profile = User.Profile;
        var dto = new DocumentEmbeddedViewDTO
        {
            Document = document.ToViewDTO(),
            SignatureSlotListTypes = signatureSlotListService.GetListTypes(document, profile)
        };

        // A list whose type is absent is never fetched and its property is left unassigned here.
        // Readers should check SignatureSlotListTypes before using Approvement, Acquaintance or
        // Implementation.
        if (dto.SignatureSlotListTypes.Contains(SignatureSlotListType.Approvement))
            dto.Approvement = signatureSlotListService.GetList(document, profile, SignatureSlotListType.Approvement);
        if (dto.SignatureSlotListTypes.Contains(SignatureSlotListType.Acquaintance))
            dto.Acquaintance = signatureSlotListService.GetList(document, profile, SignatureSlotListType.Acquaintance);
        if (dto.SignatureSlotListTypes.Contains(SignatureSlotListType.Implementation))
            dto.Implementation = signatureSlotListService.GetList(document, profile, SignatureSlotListType.Implementation);

        return dto;
    }
}

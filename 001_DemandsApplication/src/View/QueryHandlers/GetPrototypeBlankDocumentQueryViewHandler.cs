/*
 * Binds the generic prototype-blank handler to the base Document type. It forwards its three
 * services unchanged and adds no behaviour of its own.
 */
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.Attachments;

namespace Demands.Application.View.QueryHandlers;

public class GetPrototypeBlankDocumentQueryViewHandler : GetPrototypeBlankDocumentQueryViewHandler<Document>
{
    public GetPrototypeBlankDocumentQueryViewHandler(
        IDocumentService documentService,
        IUserService userService,
        DocumentRequestViewService documentRequestViewService)
        : base(documentService, userService, documentRequestViewService)
    {
    }
}

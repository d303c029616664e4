/*
 * Two abstract bases tie the document query handler base to a view DTO type and to the view
 * handler interfaces, so concrete download handlers only add their own logic. The one-parameter
 * form fixes the document type to Document, and both forward their services unchanged.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO.Queries;
using Demands.Core.Model.Documents;
using Demands.Services;

namespace Demands.Application.View.QueryHandlers;

public abstract class DocumentQueryViewHandler<TDocumentQueryViewDto> : DocumentQueryViewHandler<TDocumentQueryViewDto, Document>
    where TDocumentQueryViewDto : DocumentQueryViewDTO, new()
{
    protected DocumentQueryViewHandler(IDocumentService documentService, IUserService userService)
        : base(documentService, userService)
    {
    }
}

public abstract class DocumentQueryViewHandler<TDocumentQueryViewDto, TDocument>
    : DocumentQueryHandler<TDocumentQueryViewDto, TDocument>, IDocumentQueryViewHandler, IDocumentRequestViewHandler
    where TDocumentQueryViewDto : DocumentQueryViewDTO, new()
    where TDocument : Document
{
    protected DocumentQueryViewHandler(IDocumentService documentService, IUserService userService)
        : base(documentService, userService)
    {
    }
}

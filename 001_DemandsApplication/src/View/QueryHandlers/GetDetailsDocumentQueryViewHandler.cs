/*
 * Closes the generic details query handler over the base Document type and passes its services
 * unchanged to the generic base.
 */
using Demands.Application.View.DTO.Queries;
using Demands.Core.Model.Documents;
using Demands.Services;

namespace Demands.Application.View.QueryHandlers
{
    public class GetDetailsDocumentQueryViewHandler : GetDetailsDocumentQueryViewHandler<Document>
    {
        /// <summary>
        /// Adds no logic of its own: every dependency goes straight to the base constructor.
        /// </summary>
        public GetDetailsDocumentQueryViewHandler(IDocumentService documentService, IUserService userService, ISignatureSlotListViewService signatureSlotListService, IDiscussionService discussionService, ScratchViewService scratchService, DocumentRequestViewService documentRequestService) 
            : base(documentService, userService, signatureSlotListService, discussionService, scratchService, documentRequestService)
        {
        }
    }
}

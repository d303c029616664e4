/*
 * Concrete handler for taking responsibility into work, fixing
 * TakeInWorkResponsibilityDocumentCommandViewHandler<TDocument> to plain Document and adding no
 * behaviour of its own.
 */
using Demands.Core.Model.Documents;
using Demands.Services;

namespace Demands.Application.View.CommandHandlers
{
    public class TakeInWorkResponsibilityDocumentCommandViewHandler
       : TakeInWorkResponsibilityDocumentCommandViewHandler<Document>
    {

        public TakeInWorkResponsibilityDocumentCommandViewHandler(
            IUserService userService,
            IDocumentService documentService
            )
            : base(userService, documentService)
        {
        }

    }


}

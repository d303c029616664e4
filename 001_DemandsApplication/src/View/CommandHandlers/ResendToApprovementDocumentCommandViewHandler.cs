/*
 * Binds the resend-to-approval command and its view DTO to the shared send-to-approval pipeline
 * without adding behaviour. The non-generic class fixes the document type to Document, while the
 * abstract generic one lets derived handlers use a narrower document type. Both only forward their
 * services to the base.
 */
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Services;
using System.ComponentModel.DataAnnotations;

namespace Demands.Application.View.CommandHandlers
{
    public class ResendToApprovementDocumentCommandViewHandler : ResendToApprovementDocumentCommandViewHandler<Document>
    {
        public ResendToApprovementDocumentCommandViewHandler(IUserService userService, IDocumentService documentService)
            : base(userService, documentService)
        {
        }
    }

    public abstract class ResendToApprovementDocumentCommandViewHandler<TDocument> : SendToApprovementBaseDocumentCommandViewHandler<ResendToApprovementDocumentCommand, ResendToApprovementDocumentCommandViewDTO, TDocument>
    where TDocument : Document
    {
        public ResendToApprovementDocumentCommandViewHandler(IUserService userService, IDocumentService documentService) : base(userService, documentService)
        {
        }
    }
}

/*
 * Defines the reject handler as an abstract generic base that fixes the command type to
 * RejectDocumentCommand, plus a concrete class for plain Document. Neither adds behaviour beyond
 * passing services to the base, so draft building and execution come entirely from
 * DocumentCommandViewHandler.
 */
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application.View.CommandHandlers
{
    public class RejectDocumentCommandViewHandler :
        RejectDocumentCommandViewHandler<RejectDocumentCommandViewDTO, Document>
    {
        public RejectDocumentCommandViewHandler(IUserService userService, IDocumentService documentService) :
            base(userService, documentService) { }
    }

    /// <summary>
    /// Subclasses may narrow the DTO and document types, and the DTO type needs a parameterless
    /// constructor.
    /// </summary>
    public abstract class RejectDocumentCommandViewHandler<TRejectCommandViewDTO, TDocument> :
        DocumentCommandViewHandler<RejectDocumentCommand, TRejectCommandViewDTO, TDocument>
        where TRejectCommandViewDTO : RejectDocumentCommandViewDTO, new()
        where TDocument : Document
    {
        public RejectDocumentCommandViewHandler(IUserService userService, IDocumentService documentService) :
            base(userService, documentService) { }
    }
}

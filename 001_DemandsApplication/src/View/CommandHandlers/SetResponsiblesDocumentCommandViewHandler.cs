/*
 * Declares the handler for the set-responsibles command without overrides, so drafting and
 * execution come from DocumentCommandViewHandler.
 */
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Core.Model.Profiles;
using Demands.Services.Profiles;
using Demands.Application.View.DTO.User;
using Demands.Core.Model.Signatures;
using Demands.Core.Model.Extensions;

namespace Demands.Application.View.CommandHandlers
{
    /// <summary>
    /// Concrete form binding the base SetResponsiblesDocumentCommandViewDTO and plain Document. The
    /// other handlers in this folder build that same DTO as a nested step.
    /// </summary>
    public class SetResponsiblesDocumentCommandViewHandler
        : SetResponsiblesDocumentCommandViewHandler<SetResponsiblesDocumentCommandViewDTO, Document>
    {

        public SetResponsiblesDocumentCommandViewHandler(
            IUserService userService,
            IDocumentService documentService
            )
            : base(userService, documentService)
        {
        }

    }


    /// <summary>
    /// Unlike its set-oneself-responsible counterpart, this generic form is not abstract. It can be
    /// used directly with a DTO subtype that has a parameterless constructor and with a narrower
    /// document type.
    /// </summary>
    public class SetResponsiblesDocumentCommandViewHandler<TSetResponsiblesCommandViewDTO, TDocument>
        : DocumentCommandViewHandler<SetResponsiblesDocumentCommand, TSetResponsiblesCommandViewDTO, TDocument>
        where TSetResponsiblesCommandViewDTO : SetResponsiblesDocumentCommandViewDTO, new()
        where TDocument : Document
    {

        public SetResponsiblesDocumentCommandViewHandler(
            IUserService userService,
            IDocumentService documentService
            )
            : base(userService, documentService)
        {
        }

    }

}

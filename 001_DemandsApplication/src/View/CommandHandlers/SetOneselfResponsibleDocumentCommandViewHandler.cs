/*
 * Declares the handler for the set-oneself-responsible command with no overrides, so its drafting
 * and execution come from DocumentCommandViewHandler.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Core.Model.Profiles;
using Demands.Services.Profiles;
using Demands.Application.View.DTO.User;
using Demands.Core.Model.Signatures;
using Demands.Core.Model.Extensions;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO;

namespace Demands.Application.View.CommandHandlers
{
    /// <summary>
    /// Concrete form that binds the generic handler to the base
    /// SetOneselfResponsibleDocumentCommandViewDTO and plain Document, passing both services
    /// through.
    /// </summary>
    public class SetOneselfResponsibleDocumentCommandViewHandler
        : SetOneselfResponsibleDocumentCommandViewHandler<SetOneselfResponsibleDocumentCommandViewDTO, Document>
    {

        public SetOneselfResponsibleDocumentCommandViewHandler(
            IUserService userService,
            IDocumentService documentService
            )
            : base(userService, documentService)
        {
        }

    }


    /// <summary>
    /// Abstract generic form that lets derived handlers use a DTO subtype, which must have a
    /// parameterless constructor, and a narrower Document type. The command type stays fixed.
    /// </summary>
    public abstract class SetOneselfResponsibleDocumentCommandViewHandler<TSetOneselfResponsibleCommandViewDTO, TDocument>
        : DocumentCommandViewHandler<SetOneselfResponsibleDocumentCommand, TSetOneselfResponsibleCommandViewDTO, TDocument>
        where TSetOneselfResponsibleCommandViewDTO : SetOneselfResponsibleDocumentCommandViewDTO, new()
        where TDocument : Document
    {

        public SetOneselfResponsibleDocumentCommandViewHandler(
            IUserService userService,
            IDocumentService documentService
            )
            : base(userService, documentService)
        {
        }

    }
}

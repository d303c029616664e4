/*
 * Binds the register command and its view DTO to the shared save-document handler for any
 * Document, passing both services to the base unchanged.
 */
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Services;

namespace Demands.Application.View.CommandHandlers
{
    public class RegisterDocumentCommandViewHandler :
        SaveBaseDocumentCommandViewHandler<RegisterDocumentCommand, RegisterDocumentCommandViewDTO, Document>
    {
        public RegisterDocumentCommandViewHandler(IUserService userService, IDocumentService documentService) :
            base(userService, documentService) { }
    }
}

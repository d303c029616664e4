/*
 * Closes the generic save pipeline over SaveDocumentCommand, its view DTO and plain Document, so
 * saving follows the base handler's edit, hook, save and request-link steps unchanged.
 */
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Services;

namespace Demands.Application.View.CommandHandlers
{
    public class SaveDocumentCommandViewHandler : SaveBaseDocumentCommandViewHandler<SaveDocumentCommand, SaveDocumentCommandViewDTO, Document>
    {
        public SaveDocumentCommandViewHandler(IUserService userService, IDocumentService documentService) : base(userService, documentService)
        {
        }
    }
}

/*
 * Save form built on the save base. It inherits only the nested EditCommand.
 */
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class SaveDocumentCommandViewDTO : SaveBaseDocumentCommandViewDTO<SaveDocumentCommand>
    {
    }
}

/*
 * Register form built on the save base, so its only data is the nested EditCommand.
 */
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class RegisterDocumentCommandViewDTO : SaveBaseDocumentCommandViewDTO<RegisterDocumentCommand>
    {
    }
}

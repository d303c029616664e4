/*
 * Set-implementation form that inherits only the implementation task list from its base.
 */
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class SetImplementationDocumentCommandViewDTO : SetImplementationBaseDocumentCommandViewDTO<SetImplementationDocumentCommand>
    {
    }
}

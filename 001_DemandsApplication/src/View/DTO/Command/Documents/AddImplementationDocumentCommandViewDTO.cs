/*
 * Add-implementation command; all of its fields come from the shared set-implementation generic
 * base.
 */
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{

    public class AddImplementationDocumentCommandViewDTO : SetImplementationBaseDocumentCommandViewDTO<AddImplementationDocumentCommand>
    {
    }
}

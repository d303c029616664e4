/*
 * Remove-from-control command form that declares no fields beyond DocumentCommandViewDTO.
 */
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public sealed class RemoveFromControlDocumentCommandViewDTO : DocumentCommandViewDTO<RemoveFromControlDocumentCommand>
    {
    }
}

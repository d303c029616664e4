/*
 * Delete-document command with no fields beyond the shared document command ones.
 */
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public sealed class DeleteDocumentCommandViewDTO : DocumentCommandViewDTO<DeleteDocumentCommand>
    {
    }
}

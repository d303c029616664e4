using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    /// <summary>
    /// Представляет DTO команды удаления документа.
    /// </summary>
    public sealed class DeleteDocumentCommandDataDTO : DocumentCommandDataDTO<DeleteDocumentCommand> { }
}

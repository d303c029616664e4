using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    /// <summary>
    /// Представляет DTO команды создания документа.
    /// </summary>
    public sealed class CreateDocumentCommandDataDTO : EditBaseDemandCommandDataDTO<CreateDocumentCommand>
	{
	}
}

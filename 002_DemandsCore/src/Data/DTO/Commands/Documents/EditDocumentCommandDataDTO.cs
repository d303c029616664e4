using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
	/// <summary>
	/// Представляет DTO команды редактирования документа.
	/// </summary>
	public sealed class EditDocumentCommandDataDTO : EditBaseDemandCommandDataDTO<EditDocumentCommand>
	{
	}
}

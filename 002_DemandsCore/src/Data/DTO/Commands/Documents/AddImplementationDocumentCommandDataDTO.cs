using System.Collections.Generic;

using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;


namespace Demands.Core.Data.DTO.Commands.Documents
{
	/// <summary>
	/// Представляет DTO команды распределения работ по исполнению.
	/// </summary>
	public class AddImplementationDocumentCommandDataDTO : SetImplementationBaseDocumentCommandDataDTO<AddImplementationDocumentCommand>
	{
		/// <summary>
		/// Список добавленных слотов исполнения.
		/// </summary>
		public List<ImplementationSlotDataDTO> AddedImplementationSlots { get; set; } = new List<ImplementationSlotDataDTO>();
	}
}

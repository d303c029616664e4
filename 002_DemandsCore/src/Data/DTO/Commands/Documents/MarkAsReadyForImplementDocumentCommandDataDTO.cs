using System.Collections.Generic;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    /// <summary>
    /// Представляет DTO команды перевода документа в статус "Готов к выполнению".
    /// </summary>
    public sealed class MarkAsReadyForImplementDocumentCommandDataDTO : DocumentCommandDataDTO<MarkAsReadyForImplementDocumentCommand>
	{
		/// <summary>
		/// Слот исполнения.
		/// </summary>
		public ImplementationSlotDataDTO Slot { get; set; }

		/// <summary>
		/// Делегирование работ по исполнению.
		/// </summary>
		public ImplementationDelegationDataDTO Delegation { get; set; }

		/// <summary>
		/// Комментарий.
		/// </summary>
		public string Comment { get; set; }

		/// <summary>
		/// Удаленные слоты делегированных работ.
		/// </summary>
		public List<ImplementationDelegationDataDTO> RemovedDelegations { get; set; }

		/// <summary>
		/// Инициализирует новый экземпляр.
		/// </summary>
		public MarkAsReadyForImplementDocumentCommandDataDTO() => 
			RemovedDelegations = new List<ImplementationDelegationDataDTO>();
	}
}

using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using System;

namespace Demands.Core.Data.DTO.Commands.Documents
{
	/// <summary>
	/// Представляет DTO команды отказа от сопровождения работ по исполнению.
	/// </summary>
	public class RefuseToImplementResponsibilityDocumentCommandDataDTO : DocumentCommandDataDTO<RefuseToImplementResponsibilityDocumentCommand>
	{
		/// <summary>
		/// Слот исполнения.
		/// </summary>
		public ImplementationSlotDataDTO Slot { get; set; }

		/// <summary>
		/// Id текущего делегирования ответственности
		/// </summary>
		public Guid DelegationId { get; set; }

		/// <summary>
		/// Текст комментария
		/// </summary>
		public string Comment { get; set; }
	}
}

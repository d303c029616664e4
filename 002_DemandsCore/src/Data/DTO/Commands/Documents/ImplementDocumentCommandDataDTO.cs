using System.Collections.Generic;

using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;


namespace Demands.Core.Data.DTO.Commands.Documents
{
	/// <summary>
	/// Представляет DTO команды подтверждения выполнения работ.
	/// Если внутри команды начинается делегированное подтверждение выполнения работ, то это приведет к старту слотов на исполнение и на утверждение.
	/// </summary>
	public sealed class ImplementDocumentCommandDataDTO : DocumentCommandDataDTO<ImplementDocumentCommand>
	{
		/// <summary>
		/// Слот исполнения.
		/// </summary>
		public ImplementationSlotDataDTO Slot { get; set; }

		/// <summary>
		/// Комментарий.
		/// </summary>
		public string Comment { get; set; }

		/// <summary>
		/// Начатые слоты исполнения.
		/// </summary>
		public List<ImplementationSlotDataDTO> StartedImplementationSlots { get; set; }

		/// <summary>
		/// Начатые слоты утверждения.
		/// </summary>
		public List<VerificationSlotDataDTO> StartedVerificationSlots { get; }

		/// <summary>
		/// Инициализирует новый экземпляр.
		/// </summary>
		public ImplementDocumentCommandDataDTO()
		{
			// StartedVerificationSlots has no setter, so this constructor is the only place it
			// gets its list; callers can only add to it, and a serializer cannot replace it
			// through the property.
			StartedImplementationSlots = new List<ImplementationSlotDataDTO>();
			StartedVerificationSlots = new List<VerificationSlotDataDTO>();
		}
	}
}

using System;

using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;


namespace Demands.Core.Data.DTO.Commands.Documents
{
    /// <summary>
    /// Представляет DTO команды делегирования визирования.
    /// </summary>
    public sealed class DelegateVerificationDocumentCommandDataDTO : DocumentCommandDataDTO<DelegateVerificationDocumentCommand>
	{
		/// <summary>
		/// Слот визирования.
		/// </summary>
		public VerificationSlotDataDTO Slot { get; set; }

		/// <summary>
		/// Идентификатор назначения.
		/// </summary>
		public Guid? ResponsibleAppointmentId { get; set; }

		/// <summary>
		/// Информация о делегировании визирования инициатором делегирования.
		/// </summary>
		public VerificationDelegationDataDTO GranterDelegation { get; set; }

		/// <summary>
		/// Созданное делегирование визирования.
		/// </summary>
		public VerificationDelegationDataDTO NewDelegation { get; set; }

		/// <summary>
		/// Комментарий.
		/// </summary>
		public string Comment { get; set; }
	}
}

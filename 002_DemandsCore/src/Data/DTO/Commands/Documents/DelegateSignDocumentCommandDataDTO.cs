using System;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;


namespace Demands.Core.Data.DTO.Commands.Documents
{
    /// <summary>
    /// Представляет DTO команды делегирования подписания.
    /// </summary>
    public sealed class DelegateSignDocumentCommandDataDTO : DocumentCommandDataDTO<DelegateSignDocumentCommand>
    {
        /// <summary>
        /// Слот подписания.
        /// </summary>
        public ApprovementSlotDataDTO Slot { get; set; }

        /// <summary>
        /// Идентификатор назначения.
        /// </summary>
        public Guid SignerAppointmentId { get; set; }

        /// <summary>
        /// Разрешить делегировать от имени инициатора делегирования.
        /// </summary>
        public bool AllowDelegateOnBehalfOfGranter { get; set; }

        /// <summary>
        /// Комментарий.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Созданное делегирование подписания.
        /// </summary>
        public ApprovementDelegationDataDTO NewDelegation { get; set; }
    }
}

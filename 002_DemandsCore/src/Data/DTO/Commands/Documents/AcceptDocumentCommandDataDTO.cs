using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using System;
using System.Collections.Generic;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    /// <summary>
    /// Представляет DTO команды принятия документа.
    /// </summary>
    public sealed class AcceptDocumentCommandDataDTO : DocumentCommandDataDTO<AcceptDocumentCommand>
    {
        /// <summary>
        /// Слот подписания.
        /// </summary>
        public ApprovementSlotDataDTO Slot { get; set; }

        /// <summary>
        /// Идентификатор доверенности.
        /// </summary>
        public Guid? ProcurationId { get; set; }

        /// <summary>
        /// Информация о резолюции, если принятие подписания резолюцией.
        /// </summary>
        public ScratchListDataDTO ScratchList { get; set; }

        /// <summary>
        /// Серийный номер цифровой подписи документа.
        /// </summary>
        public string DigitalSerialNumber { get; set; }

        /// <summary>
        /// Цифровая подпись документа.
        /// </summary>
        public string DigitalSignature { get; set; }

        /// <summary>
        /// Идентификатор цифровой подписанной версии документа.
        /// </summary>
        public Guid? DigitallySignedFileId { get; set; }

        /// <summary>
        /// Комментарий.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Начатые слоты согласования.
        /// </summary>
        public List<ApprovementSlotDataDTO> StartedApprovementSlots { get; set; }

        /// <summary>
        /// Начатые слоты исполнения.
        /// </summary>
        public List<ImplementationSlotDataDTO> StartedImplementationSlots { get; set; }

        /// <summary>
        /// Инициализирует экземпляр.
        /// </summary>
        public AcceptDocumentCommandDataDTO()
        {
            // Both started-slot lists start empty, so an acceptance that starts no further
            // approvement or implementation slots reports empty lists rather than null.
            // Procuration, scratch list and digital signature fields stay null unless set.
            StartedApprovementSlots = new List<ApprovementSlotDataDTO>();
            StartedImplementationSlots = new List<ImplementationSlotDataDTO>();
        }
    }
}

using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    /// <summary>
    /// Представляет DTO команды возврата документа с подписания.
    /// </summary>
    public sealed class GiveBackSignDocumentCommandDataDTO : DocumentCommandDataDTO<GiveBackSignDocumentCommand>
    {
        /// <summary>
        /// Текст комментария.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Слот подписания.
        /// </summary>
        public ApprovementSlotDataDTO Slot { get; set; }

        /// <summary>
        /// Возвращённое делегирование подписания.
        /// </summary>
        public ApprovementDelegationDataDTO ReturnedDelegation { get; set; }
    }
}

using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    /// <summary>
    /// Параметры команды принятия переноса срока.
    /// </summary>
    public class AcceptDeadlinePostponementDocumentCommandDataDTO : DocumentCommandDataDTO<AcceptDeadlinePostponementDocumentCommand>
    {
        /// <summary>
        /// Слот исполнения.
        /// </summary>
        public ImplementationSlotDataDTO ImplementationSlot { get; set; }

        /// <summary>
        /// Делегирование исполнения.
        /// </summary>
        public ImplementationDelegationDataDTO ImplementationDelegation { get; set; }

        /// <summary>
        /// Комментарий.
        /// </summary>
        public string Comment { get; set; }
    }
}

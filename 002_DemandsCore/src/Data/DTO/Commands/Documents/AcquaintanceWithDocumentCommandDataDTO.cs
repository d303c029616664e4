using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    /// <summary>
    /// Параметры команды ознакомления с документом.
    /// </summary>
    public sealed class AcquaintanceWithDocumentCommandDataDTO : DocumentCommandDataDTO<AcquaintanceWithDocumentCommand>
    {
        /// <summary>
        /// Слот ознакомления.
        /// </summary>
        public AcquaintanceSlotDataDTO Slot { get; set; }

        /// <summary>
        /// Комментарий.
        /// </summary>
        public string Comment { get; set; }
    }
}

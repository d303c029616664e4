using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    /// <summary>
    /// Представляет DTO команды изменения статуса текста.
    /// </summary>
    public sealed class EditTextStatusDocumentCommandDataDTO : DocumentCommandDataDTO<EditTextStatusDocumentCommand>
    {
        /// <summary>
        /// Слот исполнения.
        /// </summary>
        public ImplementationSlotDataDTO Slot { get; set; }

        /// <summary>
        /// Статус текста.
        /// </summary>
        public string TextStatus { get; set; }
    }
}

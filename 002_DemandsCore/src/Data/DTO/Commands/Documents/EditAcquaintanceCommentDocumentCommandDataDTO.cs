using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    /// <summary>
    /// Представляет DTO команды редактирования комментария к ознакомлению.
    /// </summary>
    public class EditAcquaintanceCommentDocumentCommandDataDTO : DocumentCommandDataDTO<EditAcquaintanceCommentDocumentCommand>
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

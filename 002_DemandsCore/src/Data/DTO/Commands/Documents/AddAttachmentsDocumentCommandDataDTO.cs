using System.Collections.Generic;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    /// <summary>
    /// Представляет DTO команды добавления вложений.
    /// </summary>
    public class AddAttachmentsDocumentCommandDataDTO : DocumentCommandDataDTO<AddAttachmentsDocumentCommand>
    {
        /// <summary>
        /// Вложения.
        /// </summary>
        public List<AttachmentDataDTO> Attachments { get; set; }

        /// <summary>
        /// Инициализирует экземпляр.
        /// </summary>
        public AddAttachmentsDocumentCommandDataDTO() => Attachments = new List<AttachmentDataDTO>();
    }
}

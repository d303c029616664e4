using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using System.Collections.Generic;

namespace Demands.Core.Model.Commands.Documents
{
    /// <summary>
    /// Команда добавления вложений к документу
    /// </summary>
    public class AddAttachmentsDocumentCommand : DocumentCommand
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса
        /// </summary>
        public AddAttachmentsDocumentCommand() : base()
        {
            // The list starts empty, so callers can add attachments directly.
            this.Attachments = new List<Attachment>();
        }

        /// <summary>
        /// Список добавленных вложений
        /// </summary>
        public List<Attachment> Attachments { get; set; }
    }
}

using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
    /// <summary>
    /// Команда редактирования статуса исполнения документа.
    /// </summary>
    public sealed class EditTextStatusDocumentCommand : DocumentCommand
    {
        /// <summary>
        /// Слот.
        /// </summary>
        public ImplementationSlot Slot { get; set; }

        /// <summary>
        /// Новый статус исполнения.
        /// </summary>
        public string TextStatus { get; set; }
    }
}

using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
    /// <summary>
    /// Команда отмены утверждения документа.
    /// </summary>
    public class RevertAcceptDocumentCommand : DocumentCommand, IApprovementCommand
    {
        /// <inheritdoc />
        public ApprovementSlot Slot { get; set; }

        /// <summary>
        /// Текст комментария.
        /// </summary>
        public string Comment { get; set; }
    }
}

using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
    /// <summary>
    /// Команда отмены отказа в утверждении документа.
    /// </summary>
    public class RevertRefuseToApproveDocumentCommand : DocumentCommand
    {
        /// <summary>
        /// Слот обработки.
        /// </summary>
        public ApprovementSlot Slot { get; set; }

        /// <summary>
        /// Текст комментария.
        /// </summary>
        public string Comment { get; set; }
    }
}

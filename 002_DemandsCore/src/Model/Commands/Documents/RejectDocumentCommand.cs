using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
    /// <summary>
    /// Rejects an approvement slot, giving a reason in the comment.
    /// </summary>
    public sealed class RejectDocumentCommand : DocumentCommand, IApprovementCommand
    {
        /// <inheritdoc />
        public ApprovementSlot Slot { get; set; }

        /// <summary>
        /// Бланк со списком кнопок, отображаемых при отклонении документа.
        /// </summary>
        public ScratchList ScratchList { get; set; }

        /// <summary>
        /// Текст причины отказа.
        /// </summary>
        public string Comment { get; set; }
    }
}

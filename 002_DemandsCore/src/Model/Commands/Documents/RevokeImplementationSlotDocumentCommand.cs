using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
    /// <summary>
    /// Команда отзыва слота исполнения документа.
    /// </summary>
    public class RevokeImplementationSlotDocumentCommand : DocumentCommand, 
        IEndImplementationCommand
    {
        /// <summary>
        /// Отзываемый слот.
        /// </summary>
        public ImplementationSlot Slot { get; set; }
    }
}

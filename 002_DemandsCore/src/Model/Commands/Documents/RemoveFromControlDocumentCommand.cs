using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Commands.Documents
{
    /// <summary>
    /// Records the control seat that took the document off control.
    /// </summary>
    public sealed class RemoveFromControlDocumentCommand : DocumentCommand
    {
        /// <summary>
        /// Должностная учетная запись пользователя,
        /// снявшего документ с контроля
        /// </summary>
        public DocumentControlSeat RemovedControlSeat { get; set; }
    }
}

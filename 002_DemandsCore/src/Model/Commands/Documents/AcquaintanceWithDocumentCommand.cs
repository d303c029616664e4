using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
    /// <summary>
    /// Команда ознакомления с документом.
    /// </summary>
    public sealed class AcquaintanceWithDocumentCommand : DocumentCommand
    {
        /// <summary>
        /// Слот ознакомления.
        /// </summary>
        public AcquaintanceSlot Slot { get; set; }

        /// <summary>
        /// Комментарий.
        /// </summary>
        public string Comment { get; set; }
    }
}

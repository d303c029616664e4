using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Commands.Documents
{
    /// <summary>
    /// Команда добавления документа на контроль
    /// </summary>
    public sealed class AddToControlDocumentCommand : DocumentCommand
    {
        /// <summary>
        /// Должностная учетная запись пользователя,
        /// добавившего документ на контроль
        /// </summary>
        public DocumentControlSeat AddedControlSeat { get; set; }
    }
}

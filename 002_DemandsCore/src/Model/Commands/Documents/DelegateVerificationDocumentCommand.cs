using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
    /// <summary>
    /// Команда делегирования проверки.
    /// </summary>
    public sealed class DelegateVerificationDocumentCommand : DocumentCommand
    {
        /// <summary>
        /// Слот проверки.
        /// </summary>
        public VerificationSlot Slot { get; set; }

        /// <summary>
        /// Проверяющий для делегирования.
        /// </summary>
        public Appointment Responsible { get; set; }

        /// <summary>
        /// Делегирование проверки от пользователя ответственного.
        /// </summary>
        public VerificationDelegation GranterDelegation { get; set; }

        /// <summary>
        /// Новое делегирование проверки.
        /// </summary>
        public VerificationDelegation NewDelegation { get; set; }

        /// <summary>
        /// Текст комментария.
        /// </summary>
        public string Comment { get; set; }
    }
}

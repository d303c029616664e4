/*
 * Signature slot for an assignment sent by an appointment. It carries the command types delegated
 * with it and the linked ScratchList.
 */
using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Signatures
{
    public class EmpowermentSlot : SignatureSlot
    {
        /// <summary>
        /// Отправитель поручения.
        /// </summary>
        public Appointment Sender { get; set; } = null!;

        /// <summary>
        /// Типы делегированных команд.
        /// </summary>
        public List<Type> DelegatedCommandsTypes { get; set; }

        public ScratchList ScratchList { get; set; } = null!;

        /// <summary>
        /// The command type list starts empty, so callers can add to it without null checks.
        /// </summary>
        public EmpowermentSlot()
        {
            DelegatedCommandsTypes = new List<Type>();
        }
    }
}

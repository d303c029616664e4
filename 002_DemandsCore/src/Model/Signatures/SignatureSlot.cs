using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Signatures
{
    /// <summary>
    /// Слот подписи документа.
    /// </summary>
    public abstract class SignatureSlot : Entity, ISignatureSlot, IReadOnlySignatureSlot
    {
        /// <summary>
        /// Документ.
        /// </summary>
        public Document Document { get; set; } = null!;

        /// <summary>
        /// Назначение.
        /// </summary>
        public Appointment? Owner { get; set; }

        /// <summary>
        /// Подпись.
        /// </summary>
        public Signature? Signature { get; set; }
        /// <summary>
        /// Explicit implementation returns the same signature through the read-only interface.
        /// </summary>
        IReadOnlySignature? IReadOnlySignatureSlot.Signature => Signature;

        /// <summary>
        /// Время начала.
        /// </summary>
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Назначение задачи для исполнителя.
        /// </summary>
        public string? Purpose { get; set; }
    }
}

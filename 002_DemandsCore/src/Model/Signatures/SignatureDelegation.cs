using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Signatures
{
    /// <summary>
    /// Делегирование.
    /// </summary>
    public abstract class SignatureDelegation : Entity, IReadOnlySignatureDelegation
    {
        /// <summary>
        /// Инициатор делегирования.
        /// </summary>
        public required Appointment Granter { get; set; }

        /// <summary>
        /// Исполнитель или <c>null</c>, если <see cref="Signer"/>не назначен.
        /// </summary>
        public Appointment? Signer { get; set; }

        /// <summary>
        /// Комментарий.
        /// </summary>
        public string? Comment { get; set; }

        /// <summary>
        /// Время создания.
        /// </summary>
        public required DateTime Date { get; set; }

        /// <summary>
        /// Время начала.
        /// </summary>
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// A null Signer renders as empty text after the arrow.
        /// </summary>
        public override string ToString() => $"{Granter} -> {Signer}";
    }
}

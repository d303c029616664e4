using Demands.Core.Model.Signatures;

namespace Demands.Core.Data.DTO.Signatures
{
    /// <summary>
    /// DTO-объект определяющий этап согласования
    /// </summary>
    public abstract class SignatureSlotDataDTO : EntityDataDTO
    {
        /// <summary>
        /// Идентификатор владельца
        /// </summary>
        public Guid OwnerAppointmentId { get; set; }

        /// <summary>
        /// Параметры подписи
        /// </summary>
        public SignatureDataDTO Signature { get; set; }

        /// <summary>
        /// Nullable; null when the slot has not started.
        /// </summary>
        public DateTime? StartDate { get; set; }
        /// <summary>
        /// Purpose kept as free text on every slot type.
        /// </summary>
        public string SlotPurpose { get; set; }
    }
}

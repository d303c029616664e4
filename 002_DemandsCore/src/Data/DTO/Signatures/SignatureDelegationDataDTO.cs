namespace Demands.Core.Data.DTO.Signatures
{
    /// <summary>
    /// DTO-объект делегирования этапа согласования
    /// </summary>
    public abstract class SignatureDelegationDataDTO : EntityDataDTO
    {
        /// <summary>
        /// Идентификатор задатчика
        /// </summary>
        public Guid? GranterAppointmentId { get; set; }

        /// <summary>
        /// Идентификатор согласователя
        /// </summary>
        public Guid? SignerAppointmentId { get; set; }

        /// <summary>
        /// Комментарий
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Дата создания
        /// </summary>
        public DateTime Date { get; set; }

        public DateTime? StartDate { get; set; }
    }
}

using Demands.Core.Model.Profiles;
using System;

namespace Demands.Core.Data.DTO.Discussion
{
    /// <summary>
    /// Представляет DTO ознакомления сотрудника с сообщением обсуждения.
    /// </summary>
    public class DiscussionMessageReadoutDataDTO : EntityDataDTO
    {
        /// <summary>
        /// Идентификатор реального сотрудника-получателя ознакомления.
        /// </summary>
        public Guid ReaderProfileRealEmployeeId { get; set; }

        /// <summary>
        /// Тип профиля сотрудника-получателя ознакомления.
        /// </summary>
        public ProfileType ReaderProfileType { get; set; }

        /// <summary>
        /// Идентификатор назначения сотрудника-получателя ознакомления.
        /// </summary>
        public Guid ReaderProfileAppointmentId { get; set; }

        /// <summary>
        /// Дата ознакомления с сообщением.
        /// </summary>
        public DateTime ReadDate { get; set; }

        /// <summary>
        /// Идентификатор сообщения.
        /// </summary>
        public Guid MessageId { get; set; }
    }
}

using Demands.Core.Model.Profiles;
using System;
using System.Collections.Generic;

namespace Demands.Core.Data.DTO.Discussion
{
    /// <summary>
    /// Представляет DTO сообщения обсуждения.
    /// </summary>
    public class DiscussionMessageDataDTO : EntityDataDTO
    {
        /// <summary>
        /// Текст сообщения.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Время создания сообщения.
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// Время обновления сообщения.
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// Время удаления сообщения.
        /// </summary>
        public DateTime? DeleteTime { get; set; }

        /// <summary>
        /// Идентификатор реального сотрудника-отправителя сообщения.
        /// </summary>
        public Guid SenderProfileRealEmployeeId { get; set; }

        /// <summary>
        /// Тип профиля сотрудника-отправителя сообщения.
        /// </summary>
        public ProfileType SenderProfileType { get; set; }

        /// <summary>
        /// Идентификатор сотрудника-отправителя сообщения.
        /// </summary>
        public Guid SenderProfileAppointmentId { get; set; }

        /// <summary>
        /// Коллекция всех получателей этого сообщения.
        /// </summary>
        public List<DiscussionMessageReceiverDataDTO> Receivers { get; set; }

        /// <summary>
        /// Коллекция всех ознакомлений с этим сообщением.
        /// </summary>
        public List<DiscussionMessageReadoutDataDTO> Readouts { get; set; }

        /// <summary>
        /// Идентификатор документа, к которому относится это сообщение.
        /// </summary>
        public Guid DocumentId { get; set; }

        /// <summary>
        /// Коллекция прикрепленных фалов.
        /// </summary>
        public List<AttachmentDataDTO> Attachments { get; set; }
        
        /// <summary>
        /// Цитируемое ранее сообщение.
        /// </summary>
        public DiscussionMessageDataDTO Quote { get; set; }

        /// <summary>
        /// Идентификатор цитируемого ранее сообщения.
        /// </summary>
        public Guid? QuoteId { get; set; }

        /// <summary>
        /// Инициализирует экземпляр.
        /// </summary>
        public DiscussionMessageDataDTO()
        {
            // Receivers, readouts and attachments start as empty lists, so a message with none of
            // them yields empty collections rather than null. Quote and QuoteId are not set here;
            // a message that quotes nothing has both null, and the code does not tie one to the
            // other.
            Receivers = new List<DiscussionMessageReceiverDataDTO>();
            Readouts = new List<DiscussionMessageReadoutDataDTO>();
            Attachments = new List<AttachmentDataDTO>();
        }
    }
}

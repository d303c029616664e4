using Demands.Core.Model.Discussion;
using System;

namespace Demands.Core.Data.DTO.Discussion
{
    /// <summary>
    /// Представляет DTO получателя сообщения обсуждения.
    /// </summary>
    public class DiscussionMessageReceiverDataDTO : EntityDataDTO
    {
        /// <summary>
        /// Тип получателя сообщения.
        /// </summary>
        public DiscussionMessageReceiverType Type { get; set; }

        /// <summary>
        /// Идентификатор получателя сообщения (подразделения или назначения) в зависимости от типа получателя.
        /// </summary>
        public Guid? ReceiverId { get; set; }
    }
}

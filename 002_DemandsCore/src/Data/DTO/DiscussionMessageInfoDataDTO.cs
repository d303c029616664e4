/*
 * Summarises a discussion message: the sender's profile, its receivers, how many attachments it
 * has, and the employee IDs of the readers who have read it.
 */
using Demands.Core.Data.DTO.Discussion;
using System;
using System.Collections.Generic;

namespace Demands.Core.Data.DTO
{
    public class DiscussionMessageInfoDataDTO : EntityDataDTO
    {
        public ProfileDataDTO SenderProfile { get; set; }

        public List<DiscussionMessageReceiverDataDTO> Receivers { get; set; }

        public int AttachmentsCount { get; set; }

        /// <summary>
        /// Идентификаторы работника из навигационного свойства Readers
        /// </summary>
        public List<Guid> ReadersEmployeesIds { get; set; }

		/// <summary>
		/// Both lists start empty, so callers can add to them without null checks, while
		/// SenderProfile stays null until it is set.
		/// </summary>
		public DiscussionMessageInfoDataDTO()
		{
			Receivers = new List<DiscussionMessageReceiverDataDTO>();
            ReadersEmployeesIds = new List<Guid>();
        }
    }
}

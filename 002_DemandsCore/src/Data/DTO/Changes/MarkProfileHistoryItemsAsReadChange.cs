/*
 * Carries the ids of profile history items to mark as read. The constructor creates the list
 * empty, so a new change holds zero ids rather than null.
 */
using System;
using System.Collections.Generic;
using Demands.Common;

namespace Demands.Core.Data.DTO.Changes
{
    public class MarkProfileHistoryItemsAsReadChange : IChange
    {
        #region " Properties "

        public List<Guid> UnreadProfileHistoryItemsIds { get; set; }
        #endregion

        public MarkProfileHistoryItemsAsReadChange() : base()
        {
            UnreadProfileHistoryItemsIds = new List<Guid>();
        }
    }
}

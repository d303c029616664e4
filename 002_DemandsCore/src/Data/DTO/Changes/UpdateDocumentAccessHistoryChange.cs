/*
 * Carries a document id, one access history item and an UpdateTimeOnly flag for the code that
 * applies the change.
 */
using System.Security.Principal;
using System;

namespace Demands.Core.Data.DTO.Changes
{
    public class UpdateDocumentAccessHistoryChange : IChange
    {
        #region " Properties "

        public Guid DocumentId { get; set; }

        public bool UpdateTimeOnly { get; set; }

        public DocumentAccessHistoryItemDataDTO HistoryItem { get; set; }
        #endregion
    }
}

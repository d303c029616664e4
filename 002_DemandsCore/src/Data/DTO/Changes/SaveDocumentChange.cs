/*
 * Bundles one document save: a new-document flag, the original and changed document data, and
 * history items and snapshots to store with it.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace Demands.Core.Data.DTO.Changes
{
    public class SaveDocumentChange : IChange
    {
        #region " Properties "

        public bool IsNew { get; set; }
        /// <summary>
        /// Has no setter, so only the constructor assigns it and each change stays tied to one
        /// document id.
        /// </summary>
        public Guid DocumentId { get; }
        public DocumentDataDTO OriginalDocument { get; set; }
        public DocumentDataDTO ChangedDocument { get; set; }
        public List<DocumentHistoryItemDataDTO> DocumentHistory { get; set; }
        public List<DocumentSnapshotDataDTO> DocumentSnapshots { get; set; }
        #endregion

        public SaveDocumentChange(Guid documentId) : base()
        {
            DocumentId = documentId;
            // Both lists start empty here, so callers can add entries without null checks.
            DocumentHistory = new List<DocumentHistoryItemDataDTO>();
            DocumentSnapshots = new List<DocumentSnapshotDataDTO>();
        }
    }
}

/*
 * Carries one DocumentSnapshotDataDTO to update; the class has no logic of its own.
 */
using System.Security.Principal;

namespace Demands.Core.Data.DTO.Changes
{
    public class UpdateDocumentSnapshotChange : IChange
    {

        #region " Properties "

        public DocumentSnapshotDataDTO DocumentSnapshot { get; set; }
        #endregion
    }
}

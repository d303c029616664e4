/*
 * Carries the data for UpdateAccessDocumentCommand: the accessor employee ids, and the access
 * permissions added and removed.
 */
using System.Security.Authentication;
using System.Security.Principal;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using System;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public sealed class UpdateAccessDocumentCommandDataDTO : DocumentCommandDataDTO<UpdateAccessDocumentCommand>
    {

        #region " Properties "

        /// <summary>
        /// No constructor or initializer creates these three lists, so each is null until assigned
        /// and readers must not assume an empty list.
        /// </summary>
        public List<Guid> AccessorsEmployeesIds { get; set; }

        public List<DocumentAccessPermissionDataDTO> AddedAccessPermissions { get; set; }

        public List<DocumentAccessPermissionDataDTO> RemovedAccessPermissions { get; set; }
        #endregion
    }
}

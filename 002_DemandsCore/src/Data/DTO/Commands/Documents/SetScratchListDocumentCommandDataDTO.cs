/*
 * Carries the data for SetScratchListDocumentCommand: a list id and its scratches, each with an id
 * and an optional attachment id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Security.Authentication;
using System.Security.Principal;
using Demands.Common;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class SetScratchListDocumentCommandDataDTO : DocumentCommandDataDTO<SetScratchListDocumentCommand>
    {
        #region " Properties "

        /// <summary>
        /// This is a non-nullable Guid, so it reads as Guid.Empty if never set.
        /// </summary>
        public Guid ListId { get; set; }

        public List<ScratchDataDTO> Scratches { get; set; }

        public class ScratchDataDTO
        {
            public Guid Id { get; set; }
            /// <summary>
            /// This is nullable, so a scratch can have no attachment, while its Id is always a Guid
            /// value.
            /// </summary>
            public Guid? AttachmentId { get; set; }
        }

        #endregion
        public SetScratchListDocumentCommandDataDTO() : base()
        {
            // Scratches starts empty.
            Scratches = new List<ScratchDataDTO>();
        }
    }
}

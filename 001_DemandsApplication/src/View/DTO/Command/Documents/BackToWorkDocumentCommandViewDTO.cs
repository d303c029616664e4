/*
 * Back-to-work command for an implementation slot, with a comment and a list of revoked slots that
 * starts empty.
 */
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using System;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Command.Documents
{
    public sealed class BackToWorkDocumentCommandViewDTO : DocumentCommandViewDTO<BackToWorkDocumentCommand>, IHaveComment
    {
        /// <summary>
        /// Read-only shortcut to the slot's task id; it is null whenever Slot is null.
        /// </summary>
        public Guid? TaskId => Slot?.TaskId;

        public ImplementationSlotViewDTO Slot { get; set; }

        public string Comment { get; set; }

        public List<ImplementationSlotViewDTO> RevokedSlots { get; set; }

        public BackToWorkDocumentCommandViewDTO() : base()
        {
            RevokedSlots = new List<ImplementationSlotViewDTO>();
        }
    }
}

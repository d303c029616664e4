/*
 * Input for implementing on one implementation slot, with a comment and a nested command for
 * attaching a scanned document.
 */
using System;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class ImplementDocumentCommandViewDTO : DocumentCommandViewDTO<ImplementDocumentCommand>, IDisplayCollapsedAfterDelegation, IImplementationDocumentCommand, IHaveComment
    {
        /// <summary>
        /// Prefers the slot's PersonnalDelegationTaskId and falls back to its TaskId. With no slot,
        /// the result is null.
        /// </summary>
        public Guid? TaskId => Slot?.PersonnalDelegationTaskId ?? Slot?.TaskId;

        public ImplementationSlotViewDTO Slot { get; set; }
        
        public string Comment { get; set; }
        
        public AttachScannedDocumentCommandViewDTO AttachScannedDocumentCommand { get; set; }
    }
}

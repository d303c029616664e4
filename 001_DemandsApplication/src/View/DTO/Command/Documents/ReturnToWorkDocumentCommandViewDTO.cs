/*
 * Returns one implementation slot to work with a comment. TaskId is the slot's TaskId, or null
 * when no slot is set.
 */
using System;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public sealed class ReturnToWorkDocumentCommandViewDTO : DocumentCommandViewDTO<ReturnToWorkDocumentCommand>, IHaveComment
    {
        public Guid? TaskId => Slot?.TaskId;

        public ImplementationSlotViewDTO Slot { get; set; }
        
        public string Comment { get; set; }
    }
}

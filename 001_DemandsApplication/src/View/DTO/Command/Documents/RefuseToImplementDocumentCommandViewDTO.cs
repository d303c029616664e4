/*
 * Refuses implementation of one slot with a comment. TaskId is the slot's
 * PersonnalDelegationTaskId when that is set, otherwise its TaskId, and null without a slot.
 */
using System;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public sealed class RefuseToImplementDocumentCommandViewDTO : DocumentCommandViewDTO<RefuseToImplementDocumentCommand>, IDisplayCollapsedAfterDelegation, IHaveComment
    {
        public Guid? TaskId => Slot?.PersonnalDelegationTaskId ?? Slot?.TaskId;

        public ImplementationSlotViewDTO Slot { get; set; }
        
        public string Comment { get; set; }
    }
}

/*
 * Refuses implementation responsibility on a slot, possibly through a delegation, with a comment.
 * TaskId takes a non-null Delegation.TaskId first, then the slot's TaskId, and is otherwise null.
 */
using System;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents;

public class RefuseToImplementResponsibilityDocumentCommandViewDTO : DocumentCommandViewDTO<RefuseToImplementResponsibilityDocumentCommand>, IDisplayCollapsedAfterDelegation, IHaveComment
{
    public Guid? TaskId => Delegation?.TaskId ?? Slot?.TaskId;

    public ImplementationSlotViewDTO Slot { get; set; }
    
    public ImplementationDelegationViewDTO Delegation { get; set; }

    public string Comment { get; set; }
}

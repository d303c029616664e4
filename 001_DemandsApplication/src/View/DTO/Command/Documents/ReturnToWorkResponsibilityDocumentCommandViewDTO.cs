/*
 * Returns responsibility to work on a slot or delegation, with a comment. TaskId prefers a
 * non-null Delegation.TaskId, then Slot.TaskId, and is null when both are absent.
 */
using System;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents;

public sealed class ReturnToWorkResponsibilityDocumentCommandViewDTO : DocumentCommandViewDTO<ReturnToWorkResponsibilityDocumentCommand>, IHaveComment
{
    public Guid? TaskId => Delegation?.TaskId ?? Slot?.TaskId;

    public ImplementationSlotViewDTO Slot { get; set; }
    
    public ImplementationDelegationViewDTO Delegation { get; set; }

    public string Comment { get; set; }
}

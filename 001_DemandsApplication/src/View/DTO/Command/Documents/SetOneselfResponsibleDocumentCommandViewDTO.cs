/*
 * Sets oneself responsible on an implementation slot, possibly through a granter delegation, with
 * a comment and a nullable deadline.
 */
using System;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents;

public class SetOneselfResponsibleDocumentCommandViewDTO
    : DocumentCommandViewDTO<SetOneselfResponsibleDocumentCommand>, IHaveComment
{
    /// <summary>
    /// A non-null GranterDelegation.TaskId comes first, then Slot.TaskId. When both are absent, the
    /// result is null.
    /// </summary>
    public Guid? TaskId => GranterDelegation?.TaskId ?? Slot?.TaskId;

    public ImplementationSlotViewDTO Slot { get; set; }
    public ImplementationDelegationViewDTO GranterDelegation { get; set; }

    public string Comment { get; set; }

    public DateTime? Deadline { get; set; }
}

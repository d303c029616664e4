/*
 * Marks an implementation slot ready for implementation, possibly through a delegation, with a
 * comment and a nested scanned-order attachment command.
 */
using System;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents;

public class MarkAsReadyForImplementDocumentCommandViewDTO : DocumentCommandViewDTO<MarkAsReadyForImplementDocumentCommand>, IDisplayCollapsedAfterDelegation, IHaveComment
{
    /// <summary>
    /// A non-null Delegation.TaskId wins over the slot's TaskId. With neither Delegation nor Slot
    /// set, the result is null.
    /// </summary>
    public Guid? TaskId => Delegation?.TaskId ?? Slot?.TaskId;

    public ImplementationSlotViewDTO Slot { get; set; }
    
    public ImplementationDelegationViewDTO Delegation { get; set; }

    public string Comment { get; set; }

    public AttachScannedDocumentCommandViewDTO AttachScannedDocumentOrderCommand { get; set; }
}

using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using System;

namespace Demands.Application.View.DTO.Command
{
    /// <summary>
    /// A new deadline for an implementation slot or for one of its delegations.
    /// </summary>
    public class SetDeadlineDocumentCommandViewDTO : DocumentCommandViewDTO<SetDeadlineDocumentCommand>
    {
        public ImplementationSlotViewDTO ImplementationSlot { get; set; }

        public ImplementationDelegationViewDTO ImplementationDelegation { get; set; }

        public DateTime? NewDeadline { get; set; }
    }
}

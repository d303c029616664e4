/*
 * Revokes one implementation slot. TaskId mirrors that slot's TaskId and is null while Slot is
 * unset.
 */
using System;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class RevokeImplementationSlotDocumentCommandViewDTO : DocumentCommandViewDTO<RevokeImplementationSlotDocumentCommand>
    {
        public Guid? TaskId => Slot?.TaskId;

        public ImplementationSlotViewDTO Slot { get; set; }
    }
}

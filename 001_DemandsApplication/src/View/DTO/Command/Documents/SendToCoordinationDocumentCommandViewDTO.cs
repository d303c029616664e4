/*
 * Sends to coordination by identifiers alone: the coordinator's appointment id and a scratch list
 * id. Both are plain Guid values rather than nested DTOs.
 */
using System;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class SendToCoordinationDocumentCommandViewDTO : DocumentCommandViewDTO<SendToCoordinationDocumentCommand>
    {
        public Guid CoordinatorAppointmentId { get; set; }
        public Guid ScratchListId { get; set; }
    }
}

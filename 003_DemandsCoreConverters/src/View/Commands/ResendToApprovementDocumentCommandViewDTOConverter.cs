/*
 * Inherits all its mapping rules from the send-to-approvement base converter, so resending uses
 * that shared setup with no changes.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Converters.View;
using Demands.Core.Converters.View.Commands;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
    public class ResendToApprovementDocumentCommandViewDTOConverter : SendToApprovementBaseDocumentCommandViewDTOConverter<ResendToApprovementDocumentCommand, ResendToApprovementDocumentCommandViewDTO>
    { }
}

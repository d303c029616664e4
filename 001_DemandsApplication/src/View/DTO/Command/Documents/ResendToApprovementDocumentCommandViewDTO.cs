/*
 * Resend-to-approvement form whose only data is the EditCommand inherited from the
 * send-to-approvement base.
 */
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class ResendToApprovementDocumentCommandViewDTO : SendToApprovementBaseDocumentCommandViewDTO<ResendToApprovementDocumentCommand>
    {
    }
}

/*
 * Adds a second edit form, CreateCommand, beside the inherited EditCommand. Both use
 * EditDocumentCommandViewDTO.
 */
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class SendToApprovementDocumentCommandViewDTO : SendToApprovementBaseDocumentCommandViewDTO<SendToApprovementDocumentCommand>
    {
        public EditDocumentCommandViewDTO CreateCommand { get; set; }
    }
}

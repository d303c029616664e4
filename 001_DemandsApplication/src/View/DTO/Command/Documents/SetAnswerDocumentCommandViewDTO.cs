/*
 * Links an answer document, given as DocumentInfoViewDTO, through SetAnswerDocumentCommand.
 */
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class SetAnswerDocumentCommandViewDTO : DocumentCommandViewDTO<SetAnswerDocumentCommand>
    {
        public DocumentInfoViewDTO Answer { get; set; }
    }
}

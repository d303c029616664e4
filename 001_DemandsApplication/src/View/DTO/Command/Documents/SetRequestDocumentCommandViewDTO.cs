/*
 * Links a request document, given as DocumentInfoViewDTO, through SetRequestDocumentCommand.
 */
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class SetRequestDocumentCommandViewDTO : DocumentCommandViewDTO<SetRequestDocumentCommand>
    {
        public DocumentInfoViewDTO Request { get; set; }
    }
}

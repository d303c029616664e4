/*
 * Maps a create-document command and its DTO solely through inherited configuration, with no extra
 * member rules.
 */
using AutoMapper;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class CreateDocumentCommandDataDTOConverter : EditBaseDocumentCommandDataDTOConverter<CreateDocumentCommand, CreateDocumentCommandDataDTO>
{

}

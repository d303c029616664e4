/*
 * Maps set-implementation commands and their DTOs. The class body is empty, so every rule comes
 * from the generic set-implementation base converter.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Organization;
using Demands;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class SetImplementationDocumentCommandDataDTOConverter :
    SetImplementationBaseDocumentCommandDataDTOConverter<SetImplementationDocumentCommand, SetImplementationDocumentCommandDataDTO>
{
}

/*
 * Maps the register document command to its API form using the save-command base rules, and leaves
 * the DTO's CreateCommand unset in that direction.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

public class RegisterDocumentCommandApiDTOConverter : SaveBaseDocumentCommandApiDTOConverter<RegisterDocumentCommand, RegisterDocumentCommandApiDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<RegisterDocumentCommand, RegisterDocumentCommandApiDTO> config)
    {
        base.ConfigureToDTO(config);
        config.ForMember(x => x.CreateCommand, x => x.Ignore());
    }
}

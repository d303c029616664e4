/*
 * Configures AutoMapper maps both ways between save-type document commands and their view DTOs,
 * adding ignore rules after the base document mappings.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.View.Commands;

public class SaveBaseDocumentCommandViewDTOConverter<TCommand, TViewDTO> : DocumentCommandViewDTOConverter<TCommand, TViewDTO>
    where TCommand : SaveBaseDocumentCommand
    where TViewDTO : SaveBaseDocumentCommandViewDTO<TCommand>
{
    protected override void ConfigureToDTO(IMappingExpression<TCommand, TViewDTO> config)
    {
        base.ConfigureToDTO(config);
        // The edit command stays unset when building the DTO.
        config.ForMember(x => x.EditCommand, x => x.Ignore());
    }

    protected override void ConfigureFromDTO(IMappingExpression<TViewDTO, TCommand> config)
    {
        base.ConfigureFromDTO(config);
        // None of the three started slot lists is read from the DTO when mapping back to a
        // command.
        config.ForMember(x => x.StartedAcquaintanceSlots, x => x.Ignore());
        config.ForMember(x => x.StartedImplementationSlots, x => x.Ignore());
        config.ForMember(x => x.StartedApprovementSlots, x => x.Ignore());
    }
}

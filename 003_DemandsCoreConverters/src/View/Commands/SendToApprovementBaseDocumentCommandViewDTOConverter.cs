/*
 * Shared AutoMapper rules for send-to-approvement commands and their view DTOs. The generic
 * subclass adds member exclusions on top of the base document-command maps, in both directions.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;


namespace Demands.Core.Converters.View.Commands;

public class SendToApprovementBaseDocumentCommandViewDTOConverter<TCommand, TViewDTO> :
    DocumentCommandViewDTOConverter<TCommand, TViewDTO>
    where TCommand : SendToApprovementBaseDocumentCommand
    where TViewDTO : SendToApprovementBaseDocumentCommandViewDTO<TCommand>
{

    protected override void ConfigureToDTO(IMappingExpression<TCommand, TViewDTO> config)
    {
        base.ConfigureToDTO(config);
        // The DTO's EditCommand is left unmapped when the DTO is built from a command.
        config.ForMember(x => x.EditCommand, x => x.Ignore());
    }

    protected override void ConfigureFromDTO(IMappingExpression<TViewDTO, TCommand> config)
    {
        base.ConfigureFromDTO(config);
        // The started slot collections are not filled from the DTO, so this map leaves them
        // untouched.
        config.ForMember(x => x.StartedImplementationSlots, x => x.Ignore());
        config.ForMember(x => x.StartedApprovementSlots, x => x.Ignore());
    }

}

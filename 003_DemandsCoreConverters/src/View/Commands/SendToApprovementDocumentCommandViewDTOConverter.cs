/*
 * Concrete converter for the plain send-to-approvement command; each override runs the shared
 * approvement rules first and then adds its own exclusion.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;


namespace Demands.Core.Converters.View.Commands;

public class SendToApprovementDocumentCommandViewDTOConverter :
    SendToApprovementBaseDocumentCommandViewDTOConverter<SendToApprovementDocumentCommand,
        SendToApprovementDocumentCommandViewDTO>
{

    protected override void ConfigureToDTO(IMappingExpression<SendToApprovementDocumentCommand,
        SendToApprovementDocumentCommandViewDTO>
        config)
    {
        base.ConfigureToDTO(config);
        // CreateCommand on the DTO is left unset by this map.
        config.ForMember(x => x.CreateCommand, x => x.Ignore());
    }

    protected override void ConfigureFromDTO(IMappingExpression<SendToApprovementDocumentCommandViewDTO,
        SendToApprovementDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        // DocumentNumber is not taken from the DTO, so the screen cannot set it on the command
        // through this map.
        config.ForMember(x => x.DocumentNumber, x => x.Ignore());
    }

}

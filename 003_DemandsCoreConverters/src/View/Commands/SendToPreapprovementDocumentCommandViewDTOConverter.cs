/*
 * Maps the send-to-preapprovement command to and from its view DTO, and registers the nested
 * preapprover type so it maps both ways.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;


namespace Demands.Core.Converters.View.Commands;

public class SendToPreapprovementDocumentCommandViewDTOConverter :
    DocumentCommandViewDTOConverter<SendToPreapprovementDocumentCommand, SendToPreapprovementDocumentCommandViewDTO>
{

    public override void Configure(MapperConfigurationExpression config)
    {
        base.Configure(config);
        // ReverseMap also registers the DTO-to-command direction, so preapprover entries convert
        // whichever way the outer map runs.
        config.CreateMap<SendToPreapprovementDocumentCommand.Preapprover,
            SendToPreapprovementDocumentCommandViewDTO.PreapproverViewDTO>().ReverseMap();
    }

    protected override void ConfigureFromDTO(IMappingExpression<SendToPreapprovementDocumentCommandViewDTO,
        SendToPreapprovementDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        // The added and removed slot lists are left out of the DTO-to-command map.
        config.ForMember(x => x.AddedPreapprovementSlots, x => x.Ignore());
        config.ForMember(x => x.RemovedPreapprovementSlots, x => x.Ignore());
    }

}

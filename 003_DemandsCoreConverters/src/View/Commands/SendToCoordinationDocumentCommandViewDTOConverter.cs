using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;


namespace Demands.Core.Converters.View.Commands;

public class SendToCoordinationDocumentCommandViewDTOConverter :
    DocumentCommandViewDTOConverter<SendToCoordinationDocumentCommand, SendToCoordinationDocumentCommandViewDTO>
{

    protected override void ConfigureToDTO(IMappingExpression<SendToCoordinationDocumentCommand,
        SendToCoordinationDocumentCommandViewDTO> config)
    {
        base.ConfigureToDTO(config);
        // Only the identifier goes to the screen; a blank names no coordinator nor scratch list yet.
        config.ForMember(x => x.CoordinatorAppointmentId,
            x => x.MapFrom((c, _) => c.Coordinator == null ? Guid.Empty : c.Coordinator.Id));
        config.ForMember(x => x.ScratchListId, x => x.MapFrom((c, _) => c.ScratchList == null ? Guid.Empty : c.ScratchList.Id));
    }

    protected override void ConfigureFromDTO(IMappingExpression<SendToCoordinationDocumentCommandViewDTO,
        SendToCoordinationDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        // The coordinator travels as an appointment identifier and is rebuilt through
        // Organization.ToAppointment when reading input.
        config.ForMember(x => x.Coordinator, x => x.MapFrom((c, _) => Organization.ToAppointment(c.CoordinatorAppointmentId)));
        // NewSlot is server-filled and is not taken from user input.
        config.ForMember(x => x.NewSlot, x => x.Ignore());
        // The list reference comes back from its bare identifier: the document's scratch list of
        // that id, none when the screen names none.
        config.ForMember(x => x.ScratchList, x => x.MapFrom((c, _, _, context) =>
            ((Document)context.Items["Document"]).Scratches.SingleOrDefault(s => s.Id == c.ScratchListId)));
    }

}

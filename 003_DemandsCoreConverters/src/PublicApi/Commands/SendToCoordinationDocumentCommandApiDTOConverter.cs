using Demands.Application.Public;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class SendToCoordinationDocumentCommandApiDTOConverter : DocumentCommandApiDTOConverter<SendToCoordinationDocumentCommand, SendToCoordinationDocumentCommandApiDTO>
    {
        protected override void ConfigureToDTO(AutoMapper.IMappingExpression<SendToCoordinationDocumentCommand, SendToCoordinationDocumentCommandApiDTO> config)
        {
            base.ConfigureToDTO(config);

            // Outbound, the coordinator and scratch list are flattened to their identifiers; a blank
            // has neither yet, which gives an empty coordinator and no scratch list.
            config
                .ForMember(x => x.CoordinatorAppointmentId, x => x.MapFrom(c => c.Coordinator.Id))
                .ForMember(x => x.ScratchListId, x => x.MapFrom(c => c.ScratchList.Id));
        }

        protected override void ConfigureFromDTO(AutoMapper.IMappingExpression<SendToCoordinationDocumentCommandApiDTO, SendToCoordinationDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            // Inbound, the coordinator identifier becomes an appointment reference and the scratch
            // list is the document's list of that identifier; the new slot is left for the
            // workflow.
            config
                .ForMember(x => x.Coordinator, x => x.MapFrom((c, _) => Organization.ToAppointment(c.CoordinatorAppointmentId)))
                .ForMember(x => x.NewSlot, x => x.Ignore())
                .ForMember(x => x.ScratchList, x => x.MapFrom((c, _, _, ctx) => c.ScratchListId == null ? null
                    : ((Document)ctx.Items["Document"]).Scratches.FirstOrDefault(s => s.Id == c.ScratchListId)));
        }
    }
}

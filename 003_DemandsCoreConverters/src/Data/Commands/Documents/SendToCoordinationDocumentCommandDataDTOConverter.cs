/*
 * Maps the send-to-coordination command to and from its data DTO. The base converter's mappings
 * are applied first, and the single coordinator is then reduced to its appointment id in the DTO.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Data.DTO.Commands.Documents;

namespace Demands.Core.Converters.Data.Commands.Documents
{
    public class SendToCoordinationDocumentCommandDataDTOConverter : DocumentCommandDataDTOConverter<SendToCoordinationDocumentCommand, SendToCoordinationDocumentCommandDataDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<SendToCoordinationDocumentCommand, SendToCoordinationDocumentCommandDataDTO> config)
        {
            base.ConfigureToDTO(config);
            // Only the coordinator's Id is copied into the DTO.
            config.ForMember(x => x.CoordinatorAppointmentId, x => x.MapFrom(c => c.Coordinator.Id));
        }

        protected override void ConfigureFromDTO(IMappingExpression<SendToCoordinationDocumentCommandDataDTO, SendToCoordinationDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            // Reading a DTO turns CoordinatorAppointmentId back into an appointment through
            // Organization.ToAppointment.
            config.ForMember(x => x.Coordinator, x => x.MapFrom(c => Organization.ToAppointment(c.CoordinatorAppointmentId)));
        }
    }
}

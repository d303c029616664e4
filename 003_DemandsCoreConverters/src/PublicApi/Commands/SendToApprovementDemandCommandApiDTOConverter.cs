/*
 * Maps the send-to-approvement command between its public API DTO and the domain command, adding
 * to the shared document-command mapping in each direction.
 */
using Demands.Application.Public;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class SendToApprovementDemandCommandApiDTOConverter : DocumentCommandApiDTOConverter<SendToApprovementDocumentCommand, SendToApprovementDemandCommandApiDTO>
    {
        protected override void ConfigureFromDTO(AutoMapper.IMappingExpression<SendToApprovementDemandCommandApiDTO, SendToApprovementDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            // The started approvement and implementation slots are not taken from the DTO.
            config.ForMember(x => x.StartedApprovementSlots, x => x.Ignore());
            config.ForMember(x => x.StartedImplementationSlots, x => x.Ignore());
        }

        protected override void ConfigureToDTO(AutoMapper.IMappingExpression<SendToApprovementDocumentCommand, SendToApprovementDemandCommandApiDTO> config)
        {
            base.ConfigureToDTO(config);

            // CreateCommand is never written to the outgoing DTO.
            config.ForMember(x => x.CreateCommand, x => x.Ignore());
        }
    }
}

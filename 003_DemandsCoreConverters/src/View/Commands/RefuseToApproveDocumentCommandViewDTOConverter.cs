/*
 * Sets up the AutoMapper mapping from the refuse-to-approve view DTO to its command. The shared
 * document-command rules from the base converter are kept, and two slot members are excluded.
 */
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core;
using Demands.Core.Converters.View;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
    public class RefuseToApproveDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<RefuseToApproveDocumentCommand, RefuseToApproveDocumentCommandViewDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<RefuseToApproveDocumentCommandViewDTO, RefuseToApproveDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            // Both slot members are left unmapped, so their values never come from the DTO.
            config
                .ForMember(x => x.StartedApprovementSlots, x => x.Ignore())
                .ForMember(x => x.StartedImplementationSlots, x => x.Ignore());
        }
    }
}

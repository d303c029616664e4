/*
 * Configures the DTO-to-command mapping for refusing implementation: the shared base rules are
 * applied first, then one member is excluded.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Converters.View;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
    public class RefuseToImplementDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<RefuseToImplementDocumentCommand, RefuseToImplementDocumentCommandViewDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<RefuseToImplementDocumentCommandViewDTO, RefuseToImplementDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            // StartedImplementationSlots is skipped by AutoMapper, so the command never takes it
            // from the DTO.
            config
                .ForMember(x => x.StartedImplementationSlots, x => x.Ignore());
        }
    }
}

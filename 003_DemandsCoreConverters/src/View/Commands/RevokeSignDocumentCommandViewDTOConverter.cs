/*
 * Configures the DTO-to-command mapping for revoking a signature: the base rules apply first, then
 * RevokedDelegations is dropped from the mapping.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Converters.View;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
    public class RevokeSignDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<RevokeSignDocumentCommand, RevokeSignDocumentCommandViewDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<RevokeSignDocumentCommandViewDTO, RevokeSignDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            // RevokedDelegations is ignored, so AutoMapper does not look for a DTO member to fill
            // it.
            config
              .ForMember(x => x.RevokedDelegations, x => x.Ignore());
        }
    }
}

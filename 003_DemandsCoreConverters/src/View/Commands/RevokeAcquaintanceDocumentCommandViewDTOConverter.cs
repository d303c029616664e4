/*
 * Sets up the DTO-to-command mapping for revoking acquaintance: the base document-command rules
 * come first, then RevokedSlots is excluded.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Converters.View;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.View.Commands
{
    public class RevokeAcquaintanceDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<RevokeAcquaintanceDocumentCommand, RevokeAcquaintanceDocumentCommandViewDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<RevokeAcquaintanceDocumentCommandViewDTO, RevokeAcquaintanceDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            // RevokedSlots is ignored, so AutoMapper leaves it unset and never fills it from the
            // DTO.
            config
              .ForMember(x => x.RevokedSlots, x => x.Ignore());
        }
    }
}

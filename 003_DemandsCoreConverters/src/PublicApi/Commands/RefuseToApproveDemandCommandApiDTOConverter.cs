/*
 * Builds the refuse-to-approve document command from its API form, extending the shared document
 * command mapping.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

public class RefuseToApproveDemandCommandApiDTOConverter : DocumentCommandApiDTOConverter<RefuseToApproveDocumentCommand, RefuseToApproveDemandCommandApiDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<RefuseToApproveDemandCommandApiDTO, RefuseToApproveDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        // Both lists of started slots are left unset by the mapping instead of being read from the
        // API form, and if Blank yields null, Slot below stays null.
        config.ForMember(x => x.StartedApprovementSlots, x => x.Ignore());
        config.ForMember(x => x.StartedImplementationSlots, x => x.Ignore());
        // The slot is the caller's one the action offers; the API form carries no comment.
        config.ForMember(x => x.Slot, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.Slot));
        config.ForMember(x => x.Comment, x => x.Ignore());
    }
}

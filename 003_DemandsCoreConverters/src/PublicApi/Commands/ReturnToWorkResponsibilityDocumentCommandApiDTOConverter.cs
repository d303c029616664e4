using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

/// <summary>
/// Beyond the base command mapping, the delegation returned to work (and its slot) is the one the
/// action offers the caller.
/// </summary>
public class ReturnToWorkResponsibilityDocumentCommandApiDTOConverter : DocumentCommandApiDTOConverter<ReturnToWorkResponsibilityDocumentCommand,
    ReturnToWorkResponsibilityDocumentCommandApiDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<ReturnToWorkResponsibilityDocumentCommandApiDTO, ReturnToWorkResponsibilityDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        // The API form carries no comment.
        config.ForMember(x => x.Slot, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.Slot));
        config.ForMember(x => x.Delegation, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.Delegation));
        config.ForMember(x => x.Comment, x => x.Ignore());
    }
}

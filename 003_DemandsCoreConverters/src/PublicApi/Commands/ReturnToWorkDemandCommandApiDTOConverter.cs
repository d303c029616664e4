using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

/// <summary>
/// Beyond the base command mapping, the slot returned to work is the one the action offers the
/// caller.
/// </summary>
public class ReturnToWorkDemandCommandApiDTOConverter : DocumentCommandApiDTOConverter<ReturnToWorkDocumentCommand, 
    ReturnToWorkDemandCommandApiDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<ReturnToWorkDemandCommandApiDTO, ReturnToWorkDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        // The API form carries no comment.
        config.ForMember(x => x.Slot, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.Slot));
        config.ForMember(x => x.Comment, x => x.Ignore());
    }
}

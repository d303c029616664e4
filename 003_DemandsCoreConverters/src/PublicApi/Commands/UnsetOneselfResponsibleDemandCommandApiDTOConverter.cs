using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class UnsetOneselfResponsibleDemandCommandApiDTOConverter : DocumentCommandApiDTOConverter<UnsetOneselfResponsibleDocumentCommand, UnsetOneselfResponsibleDemandCommandApiDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<UnsetOneselfResponsibleDemandCommandApiDTO, UnsetOneselfResponsibleDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            // RemovedDelegations has no API counterpart, so it is left unset when the command is
            // built from the DTO.
            config.ForMember(x => x.RemovedDelegations, x => x.Ignore());
            // The slot and the granter's delegation are those of the caller's voluntary
            // responsibility the action offers; the API form carries no comment.
            config.ForMember(x => x.Slot, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.Slot));
            config.ForMember(x => x.GranterDelegation, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.GranterDelegation));
            config.ForMember(x => x.Comment, x => x.Ignore());
        }
    }
}

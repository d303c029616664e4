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
        }
    }
}

using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;
using Demands.DTO;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

public class MarkAsReadyForImplementDemandCommandApiDTOConverter : DocumentCommandApiDTOConverter<
    MarkAsReadyForImplementDocumentCommand, MarkAsReadyForImplementDemandCommandApiDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<MarkAsReadyForImplementDemandCommandApiDTO, MarkAsReadyForImplementDocumentCommand> config)
    {
        // Base mapping runs first so the shared command fields are configured before the ignore
        // below is added.
        base.ConfigureFromDTO(config);
        // RemovedDelegations is never read from API input; the server fills it in when the command
        // is handled.
        config
            .ForMember(x => x.RemovedDelegations,
                x => x.Ignore());
    }
}

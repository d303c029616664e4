/*
 * Builds the resend-to-approvement document command from its API form through the shared document
 * command mapping.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

public class ResendToApprovementDemandCommandApiDTOConverter : DocumentCommandApiDTOConverter<ResendToApprovementDocumentCommand, 
    ResendToApprovementDemandCommandApiDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<ResendToApprovementDemandCommandApiDTO, ResendToApprovementDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        // Neither list of started slots is filled from the API form, so the mapping leaves both
        // unset.
        config.ForMember(x => x.StartedApprovementSlots, x => x.Ignore());
        config.ForMember(x => x.StartedImplementationSlots, x => x.Ignore());
    }
}

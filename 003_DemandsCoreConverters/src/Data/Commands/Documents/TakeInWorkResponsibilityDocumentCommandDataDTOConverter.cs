/*
 * Maps the take-in-work responsibility command to and from its DTO, carrying the delegation as an
 * id only. Going out, the id is read from Delegation. Coming back, Delegation is skipped during
 * member mapping and resolved afterwards from the already mapped slot.
 */
using AutoMapper;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class TakeInWorkResponsibilityDocumentCommandDataDTOConverter : DocumentCommandDataDTOConverter<TakeInWorkResponsibilityDocumentCommand, TakeInWorkResponsibilityDocumentCommandDataDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<TakeInWorkResponsibilityDocumentCommand, TakeInWorkResponsibilityDocumentCommandDataDTO> config)
    {
        base.ConfigureToDTO(config);
        // Delegation is dereferenced directly, so the command must have one to be converted.
        config.ForMember(x => x.DelegationId, x => x.MapFrom((c, _) => c.Delegation.Id));
    }

    protected override void ConfigureFromDTO(IMappingExpression<TakeInWorkResponsibilityDocumentCommandDataDTO, TakeInWorkResponsibilityDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        config
            .ForMember(x => x.Delegation,
                x => x.Ignore())
            .AfterMap(SetDelegation);
    }

    private void SetDelegation(TakeInWorkResponsibilityDocumentCommandDataDTO dataDTO, TakeInWorkResponsibilityDocumentCommand entity)
    {
        // Single throws unless exactly one slot delegation has the id. For example, DelegationId 7
        // against slot delegations 3 and 5 fails the conversion.
        entity.Delegation = entity.Slot.Delegations.Single(x => x.Id == dataDTO.DelegationId);
    }
}

/*
 * Converts the reject command in both directions, and the API form exposes the scratch list only
 * by its id.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

public class RejectDocumentCommandApiDTOConverter : DocumentCommandApiDTOConverter<RejectDocumentCommand, RejectDemandCommandApiDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<RejectDocumentCommand, RejectDemandCommandApiDTO> config)
    {
        base.ConfigureToDTO(config);
        // A command with no scratch list yields a null ScratchListId.
        config
            .ForMember(x => x.ScratchListId, x => x.MapFrom((c, d) => c.ScratchList?.Id));
    }

    protected override void ConfigureFromDTO(IMappingExpression<RejectDemandCommandApiDTO, RejectDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        // The incoming ScratchListId is not turned back into a ScratchList here, so that member
        // stays unset after mapping.
        config
            .ForMember(x => x.ScratchList, x => x.Ignore());
        // The slot is the caller's one the action offers.
        config.ForMember(x => x.Slot, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.Slot));
    }
}

/*
 * Builds the refuse-to-implement document command from its API form, adding to the shared document
 * command mapping.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

public class RefuseToImplementDemandCommandApiDTOConverter : DocumentCommandApiDTOConverter<RefuseToImplementDocumentCommand, 
    RefuseToImplementDemandCommandApiDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<RefuseToImplementDemandCommandApiDTO, RefuseToImplementDocumentCommand> config)
    {
        // The base rules are applied first, and only the members below are added to them.
        base.ConfigureFromDTO(config);
        // StartedImplementationSlots is left unset instead of being taken from the API form, and
        // Slot is null whenever Blank yields null.
        config.ForMember(x => x.StartedImplementationSlots, x => x.Ignore());
        // The slot is the caller's one the action offers; the API form carries no comment.
        config.ForMember(x => x.Slot, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.Slot));
        config.ForMember(x => x.Comment, x => x.Ignore());
    }
}

/*
 * Maps the public API form of the mark-as-ready-for-implement command onto the document command
 * through AutoMapper, adding to the shared document command rules.
 */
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
        base.ConfigureFromDTO(config);
        // RemovedDelegations is left unset by this mapping instead of being read from the API
        // form.
        config
            .ForMember(x => x.RemovedDelegations,
                x => x.Ignore());
        // The delegation (and its slot) is the caller's one the action offers; the API form carries
        // no comment.
        config.ForMember(x => x.Slot, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.Slot));
        // Blank is evaluated separately for Slot and for Delegation, and when it yields null both
        // members stay null.
        config.ForMember(x => x.Delegation, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.Delegation));
        config.ForMember(x => x.Comment, x => x.Ignore());
    }
}

/*
 * Maps the API form of an implement request into its command. It takes the slot from Blank and
 * leaves the started implementation and verification slots and the comment unset.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class ImplementDemandCommandApiDTOConverter : DocumentCommandApiDTOConverter<ImplementDocumentCommand, ImplementDemandCommandApiDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<ImplementDemandCommandApiDTO, ImplementDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            // The API gives neither list of started slots.
            config.ForMember(x => x.StartedImplementationSlots, x => x.Ignore())
                .ForMember(x => x.StartedVerificationSlots, x => x.Ignore());
            // The slot is the caller's one the action offers; the API form carries no comment.
            config.ForMember(x => x.Slot, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.Slot));
            config.ForMember(x => x.Comment, x => x.Ignore());
        }
    }
}

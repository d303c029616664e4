/*
 * Maps the API form of a give-back-sign request into its command. It takes the slot from Blank and
 * leaves the returned delegation and the comment unset.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class GiveBackSignDemandCommandApiDTOConverter : DocumentCommandApiDTOConverter<GiveBackSignDocumentCommand, GiveBackSignDemandCommandApiDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<GiveBackSignDemandCommandApiDTO, GiveBackSignDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            // The API gives no returned delegation.
            config.ForMember(x => x.ReturnedDelegation, x => x.Ignore());
            // The slot is the caller's one the action offers; the API form carries no comment.
            config.ForMember(x => x.Slot, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.Slot));
            config.ForMember(x => x.Comment, x => x.Ignore());
        }
    }
}

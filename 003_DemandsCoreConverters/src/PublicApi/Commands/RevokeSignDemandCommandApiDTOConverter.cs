/*
 * Configures the AutoMapper mapping from the public API revoke-sign DTO to the domain revoke-sign
 * command, building on the shared document-command mapping that the base class sets up first.
 */
using Demands.Application.Public;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class RevokeSignDemandCommandApiDTOConverter : DocumentCommandApiDTOConverter<RevokeSignDocumentCommand, RevokeSignDemandCommandApiDTO>
    {
        protected override void ConfigureFromDTO(AutoMapper.IMappingExpression<RevokeSignDemandCommandApiDTO, RevokeSignDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            // Ignored, so the DTO never supplies revoked delegations and AutoMapper leaves the
            // command's own value in place.
            config.ForMember(x => x.RevokedDelegations, x => x.Ignore());
            // The slot is the one of the caller's delegation the action offers.
            config.ForMember(x => x.Slot, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.Slot));
        }

    }
}

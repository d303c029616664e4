/*
 * Converts the delegate-sign command to and from its public API form. The signer crosses the API
 * as an optional appointment id. The slot and the granter flag come from the blank that Blank
 * looks up once per mapping.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class DelegateSignDemandCommandApiDTOConverter : DocumentCommandApiDTOConverter<DelegateSignDocumentCommand, DelegateSignDemandCommandApiDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<DelegateSignDemandCommandApiDTO, DelegateSignDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            // The new delegation is not read from the DTO and is left unset.
            config.ForMember(x => x.NewDelegation, x => x.Ignore());
            // A missing id gives no signer, and id 12 gives the appointment for 12.
            config.ForMember(x => x.Signer, x => x.MapFrom((c, _) => c.SignerAppointmentId == null ? null : Organization.ToAppointment(c.SignerAppointmentId.Value)));
            // The slot and the leave to delegate on the granter's behalf are the action's offer to
            // the caller; the API form carries no comment.
            config.ForMember(x => x.Slot, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.Slot));
            // When the action offers the caller nothing, Blank is null, so delegating on the
            // granter's behalf stays false.
            config.ForMember(x => x.AllowDelegateOnBehalfOfGranter, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.AllowDelegateOnBehalfOfGranter ?? false));
            config.ForMember(x => x.Comment, x => x.Ignore());
        }

        protected override void ConfigureToDTO(IMappingExpression<DelegateSignDocumentCommand, DelegateSignDemandCommandApiDTO> config)
        {
            base.ConfigureToDTO(config);
            // This mirrors the inbound rule, so a command with no signer maps to a null id.
            config.ForMember(x => x.SignerAppointmentId, x => x.MapFrom((c, _) => c.Signer?.Id));
        }

    }
}

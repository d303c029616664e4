/*
 * Maps escalate-sign commands to and from the API form. Coming in, the signer is rebuilt from its
 * optional appointment id, the slot comes from Blank, and NewDelegation and Comment are left
 * unset. Going out, the signer is reduced to its id.
 */
using System;
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class EscalateSignDemandCommandApiDTOConverter : DocumentCommandApiDTOConverter<EscalateSignDocumentCommand, EscalateSignDemandCommandApiDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<EscalateSignDemandCommandApiDTO, EscalateSignDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            // The API gives no new delegation.
            config.ForMember(x => x.NewDelegation, x => x.Ignore());
            // A missing signer id leaves Signer null instead of resolving an appointment.
            config.ForMember(x => x.Signer, x => x.MapFrom((c, _) => c.SignerAppointmentId == null ? null : Organization.ToAppointment(c.SignerAppointmentId.Value)));
            // The slot is the caller's one the action offers; the API form carries no comment.
            config.ForMember(x => x.Slot, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.Slot));
            config.ForMember(x => x.Comment, x => x.Ignore());
        }

        protected override void ConfigureToDTO(IMappingExpression<EscalateSignDocumentCommand, EscalateSignDemandCommandApiDTO> config)
        {
            base.ConfigureToDTO(config);
            // Casting null to Guid? lets both branches have a nullable type, so a command without
            // a signer maps to a null id.
            config.ForMember(x => x.SignerAppointmentId, x => x.MapFrom((c, _) => c.Signer == null ? (Guid?)null : c.Signer.Id));
        }
    }
}

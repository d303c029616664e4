/*
 * Maps the send-to-acquaintance command both ways between its public API DTO and the domain
 * command. Inbound, appointment identifiers become appointment references through Organization,
 * and the slot comes from the base converter's Blank helper. Outbound, the references are reduced
 * back to identifiers.
 */
using Demands.Application.Public;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;
using Demands.DTO.Command;
using System.Linq;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class SendToAcquaintanceDemandCommandApiDTOConverter : DocumentCommandApiDTOConverter<SendToAcquaintanceDocumentCommand, SendToAcquaintanceDemandCommandApiDTO>
    {
        protected override void ConfigureFromDTO(AutoMapper.IMappingExpression<SendToAcquaintanceDemandCommandApiDTO, SendToAcquaintanceDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            // Left unset from the DTO, as the started-slot lists are in the save-command base.
            config.ForMember(x => x.StartedAcquaintanceSlots, x => x.Ignore());
            // The approvement slot is the caller's one the action offers; the API form carries no
            // comment.
            config.ForMember(x => x.Slot, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.Slot));
            config.ForMember(x => x.Comment, x => x.Ignore());

            // Each identifier yields one appointment and the order is kept, so ids [5, 9] give two
            // appointments, 5 then 9.
            config
                .ForMember(x => x.AcquaintanceAppointments, x => x.MapFrom((c, _) =>
                    c.AcquaintanceAppointmentsIds.Select(id => Organization.ToAppointment(id)).ToList()));
        }

        protected override void ConfigureToDTO(AutoMapper.IMappingExpression<SendToAcquaintanceDocumentCommand, SendToAcquaintanceDemandCommandApiDTO> config)
        {
            base.ConfigureToDTO(config);

            // Outbound, each appointment contributes only its Id, in list order.
            config
                .ForMember(x => x.AcquaintanceAppointmentsIds, x => x.MapFrom((c, _) =>
                    c.AcquaintanceAppointments.Select(d => d.Id).ToList()));
        }
    }
}

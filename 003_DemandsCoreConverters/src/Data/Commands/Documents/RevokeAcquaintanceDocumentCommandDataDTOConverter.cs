/*
 * Sets up two-way AutoMapper mapping between the revoke-acquaintance command and its data DTO.
 * Each direction first applies the base converter's shared mappings and then handles the
 * acquaintance appointments, which are kept as objects in the command but only as ids in the DTO.
 */
using System.Linq;
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Data.DTO.Commands.Documents;

namespace Demands.Core.Converters.Data.Commands.Documents
{
    public class RevokeAcquaintanceDocumentCommandDataDTOConverter : DocumentCommandDataDTOConverter<RevokeAcquaintanceDocumentCommand, RevokeAcquaintanceDocumentCommandDataDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<RevokeAcquaintanceDocumentCommand, RevokeAcquaintanceDocumentCommandDataDTO> config)
        {
            base.ConfigureToDTO(config);
            // Keeps the appointments' order, so appointments with ids 5 and 9 become the list [5,
            // 9].
            config.ForMember(x => x.AcquaintanceAppointmentsIds, x => x.MapFrom(c => c.AcquaintanceAppointments.Select(a => a.Id).ToList()));
        }

        protected override void ConfigureFromDTO(IMappingExpression<RevokeAcquaintanceDocumentCommandDataDTO, RevokeAcquaintanceDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            // Rebuilds each appointment from its id with Organization.ToAppointment.
            config.ForMember(x => x.AcquaintanceAppointments, x => x.MapFrom(c => c.AcquaintanceAppointmentsIds.Select(id => Organization.ToAppointment(id)).ToList()));
        }
    }
}

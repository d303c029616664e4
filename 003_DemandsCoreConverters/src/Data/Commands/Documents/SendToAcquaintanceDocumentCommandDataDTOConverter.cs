/*
 * Configures two-way mapping for the send-to-acquaintance command on top of the base
 * document-command mappings. Two members need explicit rules. The acquaintance appointments become
 * ids and are rebuilt from them. The started slots are stored under the DTO name
 * NewAcquaintanceSlots.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Data.DTO.Commands.Documents;

namespace Demands.Core.Converters.Data.Commands.Documents
{
    public class SendToAcquaintanceDocumentCommandDataDTOConverter : DocumentCommandDataDTOConverter<SendToAcquaintanceDocumentCommand, SendToAcquaintanceDocumentCommandDataDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<SendToAcquaintanceDocumentCommand, SendToAcquaintanceDocumentCommandDataDTO> config)
        {
            base.ConfigureToDTO(config);
            // Only ids are written, so the DTO holds no appointment details.
            config.ForMember(x => x.AcquaintanceAppointmentsIds, x => x.MapFrom(c => c.AcquaintanceAppointments.Select(a => a.Id).ToList()));
            // Convention cannot pair StartedAcquaintanceSlots with NewAcquaintanceSlots because
            // their names differ.
            config.ForMember(x => x.NewAcquaintanceSlots, x => x.MapFrom(c => c.StartedAcquaintanceSlots));
        }

        protected override void ConfigureFromDTO(IMappingExpression<SendToAcquaintanceDocumentCommandDataDTO, SendToAcquaintanceDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            config.ForMember(x => x.AcquaintanceAppointments, x => x.MapFrom(c => c.AcquaintanceAppointmentsIds.Select(id => Organization.ToAppointment(id)).ToList()));
            // The resolver's second argument, the destination command, is ignored. The generic
            // argument types the source value as the DTO's slot list, and AutoMapper then maps
            // that list onto the command's member.
            config.ForMember(x => x.StartedAcquaintanceSlots, x => x.MapFrom<List<AcquaintanceSlotDataDTO>>((c, _) => c.NewAcquaintanceSlots));
        }
    }
}

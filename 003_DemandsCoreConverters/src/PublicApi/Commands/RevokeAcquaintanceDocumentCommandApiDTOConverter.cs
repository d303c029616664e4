/*
 * Converts the revoke-acquaintance command in both directions, and the API form carries the
 * acquaintance appointments as a list of ids.
 */
using System.Linq;
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

public class RevokeAcquaintanceDocumentCommandApiDTOConverter : DocumentCommandApiDTOConverter<RevokeAcquaintanceDocumentCommand,
    RevokeAcquaintanceDocumentCommandApiDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<RevokeAcquaintanceDocumentCommandApiDTO, RevokeAcquaintanceDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        config.ForMember(x => x.RevokedSlots, x => x.Ignore());
        // Each id goes through Organization.ToAppointment in order, so ids [5, 7] give a two-item
        // list and duplicate ids are kept, while RevokedSlots above stays unset.
        config.ForMember(x => x.AcquaintanceAppointments, x => x.MapFrom((c, d) =>
            c.AcquaintanceAppointmentsIds.Select(id => Organization.ToAppointment(id)).ToList()));
    }

    protected override void ConfigureToDTO(IMappingExpression<RevokeAcquaintanceDocumentCommand, RevokeAcquaintanceDocumentCommandApiDTO> config)
    {
        base.ConfigureToDTO(config);
        // The reverse direction keeps only each appointment's Id, in list order.
        config.ForMember(x => x.AcquaintanceAppointmentsIds, x => x.MapFrom((c, d) =>
            c.AcquaintanceAppointments.Select(d => d.Id).ToList()));
    }
}

/*
 * Converts the revoke-coordination command in both directions, and in the API form the
 * coordinators travel as appointment ids.
 */
using System.Linq;
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

public class RevokeCoordinationDocumentCommandApiDTOConverter : DocumentCommandApiDTOConverter<RevokeCoordinationDocumentCommand,
        RevokeCoordinationDocumentCommandApiDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<RevokeCoordinationDocumentCommandApiDTO, RevokeCoordinationDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        config.ForMember(x => x.RevokedSlots, x => x.Ignore());
        // Coordinators is built by passing each id through Organization.ToAppointment, which keeps
        // order and duplicates, while RevokedSlots stays unset.
        config.ForMember(x => x.Coordinators, x => x.MapFrom((c, d) =>
            c.CoordinatorsAppointmentsIds.Select(id => Organization.ToAppointment(id)).ToList()));
    }

    protected override void ConfigureToDTO(IMappingExpression<RevokeCoordinationDocumentCommand, RevokeCoordinationDocumentCommandApiDTO> config)
    {
        base.ConfigureToDTO(config);
        // Each coordinator contributes its Id in list order, so two coordinators give the DTO two
        // ids.
        config.ForMember(x => x.CoordinatorsAppointmentsIds, x => x.MapFrom((c, d) => c.Coordinators.Select(d => d.Id).ToList()));
    }
}

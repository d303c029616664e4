/*
 * Maps the revoke-coordination command to and from its data DTO in both directions. The base
 * converter's mappings run first in each direction. The coordinators are then stored as a list of
 * appointment ids and turned back into appointments when a DTO is read.
 */
using System.Linq;
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Data.DTO.Commands.Documents;

namespace Demands.Core.Converters.Data.Commands.Documents
{
    public class RevokeCoordinationDocumentCommandDataDTOConverter : DocumentCommandDataDTOConverter<RevokeCoordinationDocumentCommand, RevokeCoordinationDocumentCommandDataDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<RevokeCoordinationDocumentCommand, RevokeCoordinationDocumentCommandDataDTO> config)
        {
            base.ConfigureToDTO(config);
            // The property names differ (Coordinators and CoordinatorsAppointmentsIds), so the
            // pairing has to be stated here.
            config.ForMember(x => x.CoordinatorsAppointmentsIds, x => x.MapFrom(c => c.Coordinators.Select(a => a.Id).ToList()));
        }

        protected override void ConfigureFromDTO(IMappingExpression<RevokeCoordinationDocumentCommandDataDTO, RevokeCoordinationDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            // Each id is resolved through Organization.ToAppointment, and the list keeps the DTO's
            // order.
            config.ForMember(x => x.Coordinators, x => x.MapFrom(c => c.CoordinatorsAppointmentsIds.Select(id => Organization.ToAppointment(id)).ToList()));
        }
    }
}

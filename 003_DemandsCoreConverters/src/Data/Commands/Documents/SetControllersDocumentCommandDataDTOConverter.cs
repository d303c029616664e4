/*
 * Maps set-controllers commands to and from their DTOs on top of the base document-command
 * mapping. Each controller entry is also mapped, so that a DTO holds only appointment Ids and
 * never appointment objects.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class SetControllersDocumentCommandDataDTOConverter :
    DocumentCommandDataDTOConverter<SetControllersDocumentCommand, SetControllersDocumentCommandDataDTO>
{
    public override void Configure(MapperConfigurationExpression config)
    {
        // The base call sets up the mapping of the command itself, and the nested controller map
        // below is added to the same configuration.
        base.Configure(config);

        // Controllers are stored by appointment Id; the reverse direction resolves that Id back to
        // the organization's appointment.
        config.CreateMap<SetControllersDocumentCommand.Controller, SetControllersDocumentCommandDataDTO.ControllerDataDTO>()
            .ForMember(x => x.ControllerAppointmentId, x => x.MapFrom((r, _) => r.Appointment.Id))
            .ReverseMap()
            .ForMember(x => x.Appointment, x => x.MapFrom((r, _) => r.ControllerAppointmentId.ToAppointment()));
    }
}

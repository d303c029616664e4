/*
 * Maps set-responsible commands to and from their DTOs on top of the base document-command
 * mapping. The DTO holds the responsible person only as an appointment Id, which is turned back
 * into an organization appointment when the DTO is read.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class SetResponsibleDocumentCommandDataDTOConverter  :
    DocumentCommandDataDTOConverter<SetResponsibleDocumentCommand, SetResponsibleDocumentCommandDataDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<SetResponsibleDocumentCommand, SetResponsibleDocumentCommandDataDTO> config)
    {
        base.ConfigureToDTO(config);

        // Only the Id of the responsible appointment is stored in the DTO.
        config.ForMember(x => x.ResponsibleAppointmentId,
            x => x.MapFrom(c => c.Responsible.Id));
    }

    protected override void ConfigureFromDTO(IMappingExpression<SetResponsibleDocumentCommandDataDTO, SetResponsibleDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);

        // On the reverse trip, the stored Id is resolved through Organization to an appointment
        // object.
        config.ForMember(x => x.Responsible,
            x => x.MapFrom(c => Organization.ToAppointment(c.ResponsibleAppointmentId)));
    }
}

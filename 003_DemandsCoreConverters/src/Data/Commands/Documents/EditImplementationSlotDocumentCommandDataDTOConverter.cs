/*
 * Sets up two-way AutoMapper mapping between the edit-implementation-slot command and its data
 * DTO. The base document-command configuration is applied first. The implementor is reduced to an
 * appointment id on the way out, and rebuilt from that id with ToAppointment on the way in.
 */
using AutoMapper;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class EditImplementationSlotDocumentCommandDataDTOConverter : DocumentCommandDataDTOConverter<EditImplementationSlotDocumentCommand, EditImplementationSlotDocumentCommandDataDTO>
{
        protected override void ConfigureToDTO(IMappingExpression<EditImplementationSlotDocumentCommand, EditImplementationSlotDocumentCommandDataDTO> config)
        {
            base.ConfigureToDTO(config);

            // The null-conditional lets a command without an implementor map to a null id instead
            // of throwing.
            config.ForMember
            (
                x => x.ImplementorAppointmentId,
                x => x.MapFrom
                (
                    (c, _) => c.Implementor?.Id
                )
            );
        }

        protected override void ConfigureFromDTO(IMappingExpression<EditImplementationSlotDocumentCommandDataDTO, EditImplementationSlotDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            config.ForMember
            (
                x => x.Implementor,
                x => x.MapFrom
                (
                    (c, _) => c.ImplementorAppointmentId.ToAppointment()
                )
            );
        }
}

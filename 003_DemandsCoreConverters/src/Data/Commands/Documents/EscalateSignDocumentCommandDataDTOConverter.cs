/*
 * Maps the escalate-sign command to and from its data DTO. The signer is stored in the DTO as an
 * appointment id and is turned back into an appointment object by ToAppointment when reading.
 */
using AutoMapper;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class EscalateSignDocumentCommandDataDTOConverter : DocumentCommandDataDTOConverter<EscalateSignDocumentCommand, EscalateSignDocumentCommandDataDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<EscalateSignDocumentCommand, EscalateSignDocumentCommandDataDTO> config)
    {
        base.ConfigureToDTO(config);

        // Signer is read without a null check, so every command mapped to a DTO needs a signer
        // set.
        config.ForMember
        (
            x => x.SignerAppointmentId,
            x => x.MapFrom
            (
                (c, _) => c.Signer.Id
            )
        );
    }

    protected override void ConfigureFromDTO(IMappingExpression<EscalateSignDocumentCommandDataDTO, EscalateSignDocumentCommand> config)
    {
        // The shared document-command members are configured before the signer override is added.
        base.ConfigureFromDTO(config);

        config
            .ForMember
            (
                x => x.Signer,
                x => x.MapFrom
                (
                    (c, _) => c.SignerAppointmentId.ToAppointment()
                )
            );
    }
}

/*
 * Builds the remove-from-control document command from its API form through the shared document
 * command mapping.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

public class RemoveFromControlDocumentCommandApiDTOConverter : DocumentCommandApiDTOConverter<RemoveFromControlDocumentCommand,
    RemoveFromControlDocumentCommandApiDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<RemoveFromControlDocumentCommandApiDTO, RemoveFromControlDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        // RemovedControlSeat is left unset instead of being read from the API form.
        config.ForMember(x => x.RemovedControlSeat, x => x.Ignore());
    }
}

/*
 * Converts the add-to-control command to and from its public API form using the shared
 * document-command mapping.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class AddToControlDocumentCommandApiDTOConverter : DocumentCommandApiDTOConverter<AddToControlDocumentCommand, AddToControlDocumentCommandApiDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<AddToControlDocumentCommandApiDTO, AddToControlDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            // The control seat is not read from the DTO, so the mapping leaves it unset.
            config.ForMember(x => x.AddedControlSeat, x => x.Ignore());
        }
    }
}

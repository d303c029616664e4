/*
 * Generic mapping for save-style document commands: any converter built on it pairs a
 * SaveBaseDocumentCommand subtype with its API DTO and inherits these rules on top of the shared
 * document-command mapping.
 */
using Demands.Application.Public;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class SaveBaseDocumentCommandApiDTOConverter<TCommand, TApiDTO> : DocumentCommandApiDTOConverter<TCommand, TApiDTO>
        where TCommand : SaveBaseDocumentCommand
        where TApiDTO : SaveBaseDocumentCommandApiDTO
    {
        protected override void ConfigureFromDTO(AutoMapper.IMappingExpression<TApiDTO, TCommand> config)
        {
            base.ConfigureFromDTO(config);

            // None of the three started-slot lists is filled from the DTO.
            config.ForMember(x => x.StartedApprovementSlots, x => x.Ignore());
            config.ForMember(x => x.StartedAcquaintanceSlots, x => x.Ignore());
            config.ForMember(x => x.StartedImplementationSlots, x => x.Ignore());
        }
    }
}

/*
 * Maps the set-scratch-list document command to and from its view DTO through the base
 * document-command mappings. It also registers a two-way map between the command's nested Scratch
 * entries and their view DTOs, using AutoMapper's default member matching.
 */
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
    public class SetScratchListDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<SetScratchListDocumentCommand, SetScratchListDocumentCommandViewDTO>
    {
        public override void Configure(AutoMapper.MapperConfigurationExpression config)
        {
            base.Configure(config);

            config.CreateMap<SetScratchListDocumentCommand.Scratch, SetScratchListDocumentCommandViewDTO.ScratchViewDTO>()
                    .ReverseMap();
        }
    }
}

using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class SetScratchListDocumentCommandApiDTOConverter : DocumentCommandApiDTOConverter<SetScratchListDocumentCommand, SetScratchListDocumentCommandApiDTO>
    {
        public override void Configure(MapperConfigurationExpression config)
        {
            base.Configure(config);
            // Scratch entries map by matching member names in both directions, with no custom
            // rules.
            config.CreateMap<SetScratchListDocumentCommand.Scratch, SetScratchListDocumentCommandApiDTO.ScratchApiDTO>()
                .ReverseMap();
        }
    }
}

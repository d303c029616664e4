/*
 * Registers the scratch-list command map through the base converter and adds a two-way Scratch to
 * ScratchDataDTO map that matches members by name only.
 */
using AutoMapper;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Model.Commands.Documents;
using static Demands.Core.Data.DTO.Commands.Documents.SetScratchListDocumentCommandDataDTO;
using static Demands.Core.Model.Commands.Documents.SetScratchListDocumentCommand;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class SetScratchListDocumentCommandDataDTOConverter : DocumentCommandDataDTOConverter<SetScratchListDocumentCommand, SetScratchListDocumentCommandDataDTO>
{
    public override void Configure(MapperConfigurationExpression config)
    {
        base.Configure(config);
        
        config.CreateMap<Scratch, ScratchDataDTO>()
            .ReverseMap();
    }
}

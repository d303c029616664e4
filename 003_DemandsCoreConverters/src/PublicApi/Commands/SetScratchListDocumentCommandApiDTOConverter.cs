/*
 * Sets up the API conversion for the scratch-list command. Besides the base command mapping, it
 * maps each Scratch item to and from its API form. On the way in, the list id is taken from the
 * blank command that the action offers.
 */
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
            // ReverseMap also registers the opposite direction, so the scratch items in an
            // incoming API DTO are converted with the same member pairing.
            config.CreateMap<SetScratchListDocumentCommand.Scratch, SetScratchListDocumentCommandApiDTO.ScratchApiDTO>()
                .ReverseMap();
        }

        protected override void ConfigureFromDTO(IMappingExpression<SetScratchListDocumentCommandApiDTO, SetScratchListDocumentCommand> config)
        {
            // The base rules are applied first; the ListId rule below then replaces any default
            // for that member.
            base.ConfigureFromDTO(config);
            // The list is the caller's unpublished one the action offers (a new id when there is none).
            config.ForMember(x => x.ListId, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.ListId ?? Guid.NewGuid()));
        }
    }
}

/*
 * Maps the set-oneself-implementor document command to and from its view DTO on top of the base
 * document command mapping, with no lookups in the mapping context. Each direction only marks
 * members as ignored: the slot members on the command when reading a DTO, and the nested
 * responsibles and acquaintance commands on the DTO when writing one. AutoMapper then neither
 * fills these members nor reports them as unmapped during configuration validation.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
    public class SetOneselfImplementorDocumentCommandViewDTOConverter
        : DocumentCommandViewDTOConverter<
            SetOneselfImplementorDocumentCommand,
            SetOneselfImplementorDocumentCommandViewDTO
        >
    {
        #region Конфигурация

        protected override void ConfigureFromDTO(
            IMappingExpression<
                SetOneselfImplementorDocumentCommandViewDTO,
                SetOneselfImplementorDocumentCommand
            > config
        )
        {
            base.ConfigureFromDTO(config);
            config
                .ForMember(x => x.NewImplementationSlot, x => x.Ignore())
                .ForMember(x => x.StartedImplementationSlots, x => x.Ignore());
        }

        protected override void ConfigureToDTO(
            IMappingExpression<
                SetOneselfImplementorDocumentCommand,
                SetOneselfImplementorDocumentCommandViewDTO
            > config
        )
        {
            base.ConfigureToDTO(config);
            config.ForMember(x => x.SetResponsiblesCommand, x => x.Ignore())
                .ForMember(x => x.AcquaintanceWithCommand, x => x.Ignore());
        }

        #endregion
    }
}

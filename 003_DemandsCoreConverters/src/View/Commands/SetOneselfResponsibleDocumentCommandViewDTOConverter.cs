/*
 * Maps between the set-oneself-responsible document command and any view DTO type deriving from
 * SetOneselfResponsibleDocumentCommandViewDTO. Conversion to the DTO uses the base mapping
 * unchanged, while conversion from it also leaves the command's NewDelegation unmapped.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
    public class SetOneselfResponsibleDocumentCommandViewDTOConverter<
        TSetOneselfResponsibleCommandViewDTO
    >
        : DocumentCommandViewDTOConverter<
            SetOneselfResponsibleDocumentCommand,
            TSetOneselfResponsibleCommandViewDTO
        >
        where TSetOneselfResponsibleCommandViewDTO : SetOneselfResponsibleDocumentCommandViewDTO
    {
        #region Конфигурация

        protected override void ConfigureFromDTO(
            IMappingExpression<
                TSetOneselfResponsibleCommandViewDTO,
                SetOneselfResponsibleDocumentCommand
            > config
        )
        {
            base.ConfigureFromDTO(config);
            config.ForMember(x => x.NewDelegation, x => x.Ignore());
        }

        #endregion
    }
}

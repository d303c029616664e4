using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
    /// <summary>
    /// The DTO constraint is parameterised by the command type, so one closed subclass can serve
    /// any command derived from SetImplementationBaseDocumentCommand.
    /// </summary>
    public class SetImplementationBaseDocumentCommandViewDTOConverter<
        TCommand,
        TViewDTO
    >
        : DocumentCommandViewDTOConverter<TCommand, TViewDTO>
        where TCommand : SetImplementationBaseDocumentCommand
        where TViewDTO : SetImplementationBaseDocumentCommandViewDTO<TCommand>
    {
        #region Конфигурация

        protected override void ConfigureFromDTO(
            IMappingExpression<TViewDTO, TCommand> config
        )
        {
            base.ConfigureFromDTO(config);
            config.ForMember(
                x => x.Implementors,
                x =>
                    x.MapFrom(
                        (c, _) => c.ImplementationTasks.ToDocumentImplementors()
                    )
            );
        }

        protected override void ConfigureToDTO(
            IMappingExpression<TCommand, TViewDTO> config
        )
        {
            base.ConfigureToDTO(config);
            config.ForMember(
                x => x.ImplementationTasks,
                x =>
                    x.MapFrom(
                        (c, _) => c.Implementors.ToImplementationTaskEditViewDTOs()
                    )
            );
        }

        #endregion
    }
}

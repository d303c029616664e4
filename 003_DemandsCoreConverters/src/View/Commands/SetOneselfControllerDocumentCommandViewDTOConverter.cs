/*
 * Maps the set-oneself-controller document command to and from its view DTO. From the DTO, NewSeat
 * is left unmapped, and Task is resolved by TaskId against the implementation tasks of the
 * document stored in the mapping context's Items under "Document", so the caller must supply that
 * item. To the DTO, SetControllersCommand is left unmapped.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
    public class SetOneselfControllerDocumentCommandViewDTOConverter
        : DocumentCommandViewDTOConverter<
            SetOneselfControllerDocumentCommand,
            SetOneselfControllerDocumentCommandViewDTO
        >
    {
        #region Конфигурация

        protected override void ConfigureFromDTO(
            IMappingExpression<
                SetOneselfControllerDocumentCommandViewDTO,
                SetOneselfControllerDocumentCommand
            > config
        )
        {
            base.ConfigureFromDTO(config);
            // Single fails if no task, or more than one task, in the document carries the DTO's
            // TaskId.
            config
                .ForMember(x => x.NewSeat, x => x.Ignore())
                .ForMember(x => x.Task, x => x.MapFrom((c, _, _, context) => ((Demands.Core.Model.Documents.Document)context.Items["Document"]).ImplementationTasks.Single(t => t.Id == c.TaskId)));
        }

        protected override void ConfigureToDTO(
            IMappingExpression<
                SetOneselfControllerDocumentCommand,
                SetOneselfControllerDocumentCommandViewDTO
            > config
        )
        {
            base.ConfigureToDTO(config);
            config.ForMember(x => x.SetControllersCommand, x => x.Ignore());
        }

        #endregion
    }
}

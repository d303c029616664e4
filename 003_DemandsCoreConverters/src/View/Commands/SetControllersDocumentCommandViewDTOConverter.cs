/*
 * Maps the set-controllers document command to and from its view DTO with AutoMapper, adding rules
 * on top of the shared document command mapping. Going to the DTO flattens the command's seat into
 * a seat id and a task id. Coming back, the seat id is turned into the seat object found on a
 * document that the caller must put in the mapping context's Items under "Document".
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;

namespace Demands.Core.Converters.View.Commands
{
    public class SetControllersDocumentCommandViewDTOConverter
        : DocumentCommandViewDTOConverter<
            SetControllersDocumentCommand,
            SetControllersDocumentCommandViewDTO
        >
    {
        #region Конфигурация

        public override void Configure(MapperConfigurationExpression config)
        {
            base.Configure(config);
            // This map lets the controller entries inside the command and the DTO convert, and
            // ReverseMap adds the DTO-to-model direction.
            config
                .CreateMap<
                    SetControllersDocumentCommand.Controller,
                    SetControllersDocumentCommandViewDTO.ControllerViewDTO
                >()
                .ReverseMap();
        }

        protected override void ConfigureToDTO(
            IMappingExpression<
                SetControllersDocumentCommand,
                SetControllersDocumentCommandViewDTO
            > config
        )
        {
            base.ConfigureToDTO(config);
            // TaskId comes out null when the seat has no implementation task, because of the
            // null-conditional access.
            config
                .ForMember(
                    x => x.TaskId,
                    x =>
                        x.MapFrom(
                            (c, _) => c.Seat.ImplementationTask?.Id
                        )
                )
                .ForMember(
                    x => x.SeatId,
                    x => x.MapFrom((c, _) => c.Seat.Id)
                );
        }

        /// <summary>
        /// Single fails when no seat, or more than one, in the document's implementation control
        /// has the DTO's seat id, so the id must name exactly one seat.
        /// </summary>
        protected override void ConfigureFromDTO(
            IMappingExpression<
                SetControllersDocumentCommandViewDTO,
                SetControllersDocumentCommand
            > config
        )
        {
            base.ConfigureFromDTO(config);
            // Removed and new seats are left out because they are not taken from the view, and the
            // seat is the document's seat of the bare seat id.
            config
                .ForMember(x => x.RemovedSeats, x => x.Ignore())
                .ForMember(x => x.NewSeats, x => x.Ignore())
                .ForMember(
                    x => x.Seat,
                    x => x.MapFrom((c, _, _, context) => ((Document)context.Items["Document"]).ImplementationControl.Single(s => s.Id == c.SeatId))
                );
        }

        #endregion
    }
}

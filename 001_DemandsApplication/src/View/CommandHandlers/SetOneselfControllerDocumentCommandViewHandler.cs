/*
 * Handles the command by which a user makes themselves controller of a document task, with an
 * optional chained set-controllers step. FillDraft builds that nested step as a view DTO only when
 * delegation may pass to it. ExecuteAsync runs the main command first. If the nested DTO is still
 * present, it then points the DTO at the seat the main command produced and runs it. The nested
 * seat id is Guid.Empty in the draft and gets its real value only at execution, so the two steps
 * must stay in this order.
 */
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using System;
using System.Threading;
using System.Threading.Tasks;
using Demands.Services;
using Demands.Core.Model.Profiles;
using Demands.Services.Profiles;
using Demands.Application.View.DTO.User;
using Demands.Application.View.DTO;
using Demands.Services.Extensions;
using Demands.Core.Model.Commands;
using Demands.Application.View.DTO.Command;
using Demands.Core.Model;

namespace Demands.Application.View.CommandHandlers
{
    public class SetOneselfControllerDocumentCommandViewHandler : DocumentCommandViewHandler<SetOneselfControllerDocumentCommand, SetOneselfControllerDocumentCommandViewDTO>
    {

        protected override void FillDraft(SetOneselfControllerDocumentCommandViewDTO draft, SetOneselfControllerDocumentCommand command)
        {
            draft.SetControllersCommand = GetSetControllers(command);
        }


        protected override async Task ExecuteAsync(SetOneselfControllerDocumentCommandViewDTO viewDTO, Document document, CancellationToken ct)
        {
            var setOneselfControllerCommand = viewDTO.FromViewDTO<SetOneselfControllerDocumentCommand>(document);

            await DocumentService.ExecuteCommand(setOneselfControllerCommand);

            if (viewDTO.SetControllersCommand != null)
            {
                // NewSeat is read only after the main command has executed, so this line cannot
                // move above it. If NewSeat were null this would throw despite the null-forgiving
                // operator.
                viewDTO.SetControllersCommand.SeatId = setOneselfControllerCommand.NewSeat!.Id;

                var setControllersCommand = viewDTO.SetControllersCommand.FromViewDTO<SetControllersDocumentCommand>(document);

                await DocumentService.ExecuteCommand(setControllersCommand);
            }
        }


        private SetControllersDocumentCommandViewDTO? GetSetControllers(
            SetOneselfControllerDocumentCommand parentCommand
            )
        {
            var document = parentCommand.Document;
            var profile = parentCommand.Profile;

            // Returns null when the parent's delegation cannot pass to
            // SetControllersDocumentCommand. The draft then carries no nested step and
            // ExecuteAsync skips it.
            if (!(parentCommand.CanPassDelegation<SetControllersDocumentCommand>()))
            {
                return null;
            }

            var command = new SetControllersDocumentCommand()
            {
                CommandDelegation = parentCommand.CommandDelegation,
                Document = document,
                Profile = profile,
                Seat = new ImplementationControlSeat()
                {
                    Id = Guid.Empty,
                    ImplementationTask = parentCommand.Task
                }
            };

            return command.ToViewDTO<SetControllersDocumentCommandViewDTO>();
        }


        public SetOneselfControllerDocumentCommandViewHandler(IUserService userService, IDocumentService documentService) : base(userService, documentService)
        {
        }

    }
}

/*
 * Handles the command by which a user makes themselves implementor of a document, wrapped with up
 * to two optional nested steps. FillDraft prepares a set-responsibles DTO and an acquaintance DTO,
 * each null when it does not apply. ExecuteAsync runs the acquaintance step first, then the main
 * command, then set-responsibles. The set-responsibles DTO gets its Slot only after the main
 * command runs, from the implementation slot that command produced.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.User;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Profiles;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Application.View.CommandHandlers
{
    public class SetOneselfImplementorDocumentCommandViewHandler
        : DocumentCommandViewHandler<SetOneselfImplementorDocumentCommand, SetOneselfImplementorDocumentCommandViewDTO>
    {

        protected override void FillDraft(SetOneselfImplementorDocumentCommandViewDTO draft, SetOneselfImplementorDocumentCommand command)
        {
            draft.SetResponsiblesCommand = GetSetResponsibles(command);
            draft.AcquaintanceWithCommand = GetAcquaintanceWith(command);
        }


        protected override async Task ExecuteAsync(SetOneselfImplementorDocumentCommandViewDTO viewDTO, Document document, CancellationToken ct)
        {
            if (viewDTO.AcquaintanceWithCommand != null)
            {
                var acquaintanceWithCommand = viewDTO.AcquaintanceWithCommand.FromViewDTO(document);

                await DocumentService.ExecuteCommand(acquaintanceWithCommand);
            }

            var setOneselfImplementorCommand = viewDTO.FromViewDTO<SetOneselfImplementorDocumentCommand>(document);

            await DocumentService.ExecuteCommand(setOneselfImplementorCommand);

            if (viewDTO.SetResponsiblesCommand != null)
            {
                // NewImplementationSlot exists only once the main command has executed, so
                // set-responsibles must come after it. The draft's Slot is overwritten here
                // whatever value the DTO carried.
                viewDTO.SetResponsiblesCommand.Slot = setOneselfImplementorCommand.NewImplementationSlot.ToViewDTO();

                var setResponsiblesCommand = viewDTO.SetResponsiblesCommand.FromViewDTO<SetResponsiblesDocumentCommand>(document);

                await DocumentService.ExecuteCommand(setResponsiblesCommand);
            }
        }


        private SetResponsiblesDocumentCommandViewDTO? GetSetResponsibles(SetOneselfImplementorDocumentCommand parentCommand)
        {
            var document = parentCommand.Document;
            var profile = parentCommand.Profile;

            // No set-responsibles step is offered when the parent's delegation cannot pass to
            // SetResponsiblesDocumentCommand.
            if (!(parentCommand.CanPassDelegation<SetResponsiblesDocumentCommand>()))
            {
                return null;
            }

            // AutoImplement is true and no Slot is given, because the slot is only known after the
            // main command executes.
            var command = new SetResponsiblesDocumentCommand()
            {
                CommandDelegation = parentCommand.CommandDelegation,
                Document = document,
                Profile = profile,
                AutoImplement = true
            };

            return command.ToViewDTO<SetResponsiblesDocumentCommandViewDTO>();
        }


        private AcquaintanceWithDocumentCommandViewDTO? GetAcquaintanceWith(SetOneselfImplementorDocumentCommand parentCommand)
        {
            // The cast lets a null result through, which yields a null DTO. A non-null result of
            // another type would throw InvalidCastException.
            var command = (AcquaintanceWithDocumentCommand)parentCommand.CreateNestedCommand2<AcquaintanceWithDocumentCommand>(null);

            if (command != null)
            {
                // Maps the command field by field. A missing Document or Profile becomes
                // Guid.Empty in the id fields rather than failing.
                var viewDTO = new AcquaintanceWithDocumentCommandViewDTO()
                {
                    Id = command.Id,
                    CommandDelegation = command.CommandDelegation?.ToViewDTO(),
                    DocumentId = command.Document?.Id ?? Guid.Empty,
                    Profile = command.Profile?.ToViewDTO(),
                    ProfileId = command.Profile?.Id ?? Guid.Empty,
                    Slot = command.Slot?.ToViewDTO(),
                    Comment = command.Comment
                };

                return viewDTO;
            }
            else
            {
                return null;
            }
        }


        public SetOneselfImplementorDocumentCommandViewHandler(IUserService userService, IDocumentService documentService) : base(userService, documentService)
        {
        }

    }
}
